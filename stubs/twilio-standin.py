#!/usr/bin/env python3
"""Stand-in for Twilio's REST servers (api.twilio.com and verify.twilio.com), which can't be reached here.

An HTTPS proxy on 127.0.0.1: the API runs with HTTPS_PROXY=http://127.0.0.1:PORT and SSL_CERT_FILE set to
this stand-in's certificate. It answers CONNECT for the two hosts, opens TLS inside the tunnel with a
self-signed certificate for both names (made once with openssl, kept beside this script as
twilio-standin.pem), and serves the three calls the program makes:
  POST /2010-04-01/Accounts/{sid}/Messages.json   (To, From, Body): prints the message, answers 201.
  POST /v2/Services/{sid}/Verifications           (To, Channel): makes and prints a 6-digit code, "pending".
  POST /v2/Services/{sid}/VerificationCheck       (To, Code): "approved" for the last code made, else "pending".
Anything else is 404. Usage: twilio-standin.py [port] (default 8443).
"""
import http.server
import json
import os
import re
import secrets
import ssl
import subprocess
import sys
import urllib.parse

HOSTS = ("api.twilio.com", "verify.twilio.com")
PEM = os.path.join(os.path.dirname(os.path.abspath(__file__)), "twilio-standin.pem")
codes = {}


def make_certificate():
    if not os.path.exists(PEM):
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "3650",
                        "-subj", "/CN=api.twilio.com", "-addext", "subjectAltName=DNS:api.twilio.com,DNS:verify.twilio.com",
                        "-keyout", PEM, "-out", PEM], check=True, capture_output=True)


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_CONNECT(self):
        if self.path.split(":")[0] not in HOSTS:
            self.send_error(403)
            return
        self.send_response(200)
        self.end_headers()
        context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        context.load_cert_chain(PEM)
        self.connection = context.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile("rb")
        self.wfile = self.connection.makefile("wb")
        self.close_connection = False
        while not self.close_connection:
            self.handle_one_request()

    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        form = {k: v[0] for k, v in urllib.parse.parse_qs(self.rfile.read(length).decode()).items()}
        path = urllib.parse.urlparse(self.path).path
        if re.fullmatch(r"/2010-04-01/Accounts/[^/]+/Messages\.json", path):
            print(f"MESSAGE to={form.get('To')} from={form.get('From')} body={form.get('Body')}", flush=True)
            self.answer(201, {"sid": "SM" + secrets.token_hex(16), "to": form.get("To"), "from": form.get("From"),
                              "body": form.get("Body"), "status": "queued"})
        elif re.fullmatch(r"/v2/Services/[^/]+/Verifications", path):
            code = f"{secrets.randbelow(10 ** 6):06d}"
            codes[form.get("To")] = code
            print(f"VERIFICATION to={form.get('To')} channel={form.get('Channel')} code={code}", flush=True)
            self.answer(201, {"sid": "VE" + secrets.token_hex(16), "to": form.get("To"), "channel": form.get("Channel"),
                              "status": "pending"})
        elif re.fullmatch(r"/v2/Services/[^/]+/VerificationCheck", path):
            approved = form.get("To") in codes and codes[form.get("To")] == form.get("Code")
            print(f"VERIFICATION CHECK to={form.get('To')} code={form.get('Code')} approved={approved}", flush=True)
            self.answer(200, {"sid": "VE" + secrets.token_hex(16), "to": form.get("To"),
                              "status": "approved" if approved else "pending", "valid": approved})
        else:
            self.answer(404, {"code": 20404, "message": "The requested resource was not found", "status": 404})

    def answer(self, status, body):
        data = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)
        self.wfile.flush()


if __name__ == "__main__":
    make_certificate()
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8443
    print(f"Twilio stand-in on 127.0.0.1:{port}, certificate {PEM}", flush=True)
    http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
