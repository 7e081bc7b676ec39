/*
 * Handles user logins under api/User: privileged roles list, read, register, edit and delete
 * logins, and anyone can post credentials to Login to receive a signed JWT. Passwords are stored
 * as salted PBKDF2 values built by HashPassword and checked by PasswordMatches; Login still
 * accepts accounts holding an unsalted SHA-256 hex digest from ComputeSha256Hash and rewrites them
 * in the salted form on their first successful sign-in. Most actions go through the injected
 * repository, while Login and UserExists build their own AppDBContext from the injected options.
 * Exceptions become a 500 whose text includes the exception message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using AutoMapper;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using System.Security.Cryptography;
using System.ComponentModel.DataAnnotations;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class UserController : ControllerBase
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;
        /// <summary>
        /// Kept so Login and UserExists can open their own database context beside the repository.
        /// </summary>
        private readonly DbContextOptions<AppDBContext> _dbOptions;

        public UserController(IRepository repository, IMapper mapper, DbContextOptions<AppDBContext> dbOptions)
        {
            _repository = repository;
            _mapper = mapper;
            _dbOptions = dbOptions;
        }

        [HttpGet]
        [Authorize(Roles = "Administrator,Director,Human Resource Manager")]
        public async Task<ActionResult<UserLoginViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllUserloginDetailsAsync();
                    return _mapper.Map<UserLoginViewModel[]>(results);
                }


            catch (Exception e)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure " + e.Message);
            }

        }

        [HttpGet("{userID}")]
        [Authorize(Roles = "Administrator,Director,Human Resource Manager")]
        public async Task<ActionResult<UserLoginViewModel>> Get(int userID)
        {
            try
            {
                var result = await _repository.GetUserDetailsAsync(userID);
                // An unknown id gives 404; a failing lookup reaches the catch and returns 500.
                if (result == null) return NotFound();

                return _mapper.Map<UserLoginViewModel>(result);


            }
            catch (Exception e)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure " + e.Message);
            }

        }

        

        [HttpPost, Route("Login")]
        public async Task<IActionResult> Login(UserLoginViewModel user)
        {
            // A null body gets 400 before any database work.
            if (user == null)
            {
                return BadRequest("invalid client request");
            }
            try
            {
                AppDBContext db = new AppDBContext(_dbOptions);
                // The legacy digest of the submitted password is computed once, so the search
                // below can test old-style records without hashing again per row.
                string hashedPassword = ComputeSha256Hash(user.UserPassword);

                // The username-or-email filter runs in the database; AsEnumerable switches to
                // in-memory evaluation so PasswordMatches, a C# method, can run on each candidate.
                // The legacy equality is tested first, so the 100000-iteration PBKDF2 runs only
                // for candidates not holding the old digest, and the first candidate whose
                // password fits is taken.
                var existingUser = db.UserLogin.Where(login => login.Username == user.Username || login.UserEmail == user.UserEmail).AsEnumerable()
                    .FirstOrDefault(login => login.UserPassword == hashedPassword || PasswordMatches(login.UserPassword, user.UserPassword));
                if (existingUser != null)
                {
                    // An account still kept under the old unsalted hash is moved to the salted one.
                    if (existingUser.UserPassword == hashedPassword)
                    {
                        // The entity was loaded through db, so db.SaveChanges writes the new
                        // salted value to that same row.
                        existingUser.UserPassword = HashPassword(user.UserPassword);
                        db.SaveChanges();
                    }
                    // The cast throws for a login whose EmployeeId is null, and the catch turns
                    // that into a 500.
                    var EmployeeDetails = await _repository.GetAllEmployeeDetails((int)existingUser.EmployeeId);
                    // The employee type description becomes the token's role claim.
                    string UserType = EmployeeDetails.EmpType.EmpTypeDescription;


                    // Jti is a new GUID so each issued token has its own id; Iat is the issue time
                    // in Unix seconds, typed as a 64-bit integer.
                    var claims = new[]
                    {
                        new Claim(JwtRegisteredClaimNames.Sub, "ServiceAccessToken"),
                        new Claim(JwtRegisteredClaimNames.Jti, Guid.NewGuid().ToString()),
                        new Claim(JwtRegisteredClaimNames.Iat, DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(), ClaimValueTypes.Integer64),
                        new Claim("Id", existingUser.UserId.ToString()),
                        new Claim("Username", existingUser.Username),
                        new Claim("UserEmail", existingUser.UserEmail),
                        new Claim(ClaimTypes.Role,UserType)
                        
                    };
                    foreach (var c in await _repository.GetAllEmployeeTypesAsync())
                    {
                        claims.Append(new Claim(ClaimTypes.Role, c.EmpTypeDescription));
                        
                    }

                    // The token is signed with HMAC-SHA256 over the UTF-8 bytes of a fixed string,
                    // so anything validating it needs the same key bytes and algorithm.
                    var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes("YOUR_JWT_SIGNING_KEY_PLACEHOLDER"));
                    var signIn = new SigningCredentials(key, SecurityAlgorithms.HmacSha256);
                    // The token is valid for one day from issue.
                    var token = new JwtSecurityToken(
                       issuer: "http://localhost:11763",
                       audience: "http://localhost:4200",
                       claims, expires: DateTime.UtcNow.AddDays(1),
                       signingCredentials: signIn);
                    string ValidToken = new JwtSecurityTokenHandler().WriteToken(token);

                    // The response carries the serialized token and the employee id; with no
                    // matching candidate the code falls to 401 below, without saying whether the
                    // name or the password was wrong.
                    return Ok(new { UsrToken = ValidToken, employeeID = existingUser.EmployeeId }); 
                    
                }
                return StatusCode(StatusCodes.Status401Unauthorized);

            }
            catch (Exception e)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure " + e.Message);
            }
        }


        [HttpPut("{userID}"), Route("EditUser")]
        [Authorize(Roles = "Administrator,Director,Human Resource Manager")]
        public async Task<ActionResult<CreateUserViewModel>> Put(int userID, CreateUserViewModel model)
        {
            try
            {
                var existingUser = await _repository.GetUserDetailsAsync(userID);
                if (existingUser == null) return this.NotFound("Could not find skill");
                // The route id overrides any id in the body before mapping.
                model.UserId = userID;
                // An empty string keeps the stored hash; any other value, even one already hashed,
                // is hashed afresh, so the client must send plain text. A null password is not
                // empty and reaches HashPassword, whose exception the catch reports as a 500.
                if (model.UserPassword == "")
                {
                    model.UserPassword = existingUser.UserPassword;
                }
                else
                {
                    model.UserPassword = HashPassword(model.UserPassword);
                }

                _mapper.Map(model, existingUser);

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK);
                }

            }
            catch (Exception e)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure " + e.Message);
            }

            return BadRequest();
        }


        [HttpPost]
        [Route("Register")]
        [Authorize(Roles = "Administrator,Director,Human Resource Manager")]
        public async Task<ActionResult<string>> Post(CreateUserViewModel model)
        {
            try
            {
                var user = _mapper.Map<UserLogin>(model);
                // The employee id is copied explicitly after mapping; if it is null, the .Value
                // below throws and the catch returns a 500.
                user.EmployeeId = model.EmployeeId;
                // One login per employee: a second registration for the same employee is refused
                // with 403 before anything is added.
                if (UserExists(user.EmployeeId.Value))
                {
                    return StatusCode(StatusCodes.Status403Forbidden, "User alreadt exists");
                }
                else
                {
                    // The mapped plain-text password is replaced by its salted PBKDF2 form before
                    // Add, so the plain value is never staged.
                    user.UserPassword = HashPassword(user.UserPassword);

                    _repository.Add(user);

                    if (await _repository.SaveChangesAsync())
                    {
                        return "Success";

                    }
                }


            }
            catch (Exception e)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure" + e.Message);
            }

            return BadRequest();
        }

        /// <summary>
        /// Opens and disposes its own context on each call, so it sees committed rows only, not
        /// anything staged but unsaved in the repository.
        /// </summary>
        private bool UserExists(int employeeID)
        {
            using (AppDBContext db = new AppDBContext(_dbOptions))
            {
                var existingLogin = db.UserLogin.Where(login => login.EmployeeId == employeeID).FirstOrDefault();

                return existingLogin != null;

            }

        }


        /// <summary>
        /// Lowercase hex of the SHA-256 digest, two characters per byte, so a byte 0x0A becomes
        /// "0a" and the result is always 64 characters. Login is its only caller, using it to
        /// recognise passwords still stored in the old unsalted form.
        /// </summary>
        string ComputeSha256Hash(string password)
        {
            using (var sha256Hash = SHA256.Create())
            {
                // Computes the has of input bytes
                byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(password));

                // String builder to sotre the hexadecimal characters
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    builder.Append(bytes[i].ToString("x2"));
                }
                return builder.ToString();

            } 

        }

        // A password is stored as a random 16-byte salt followed by its 32-byte PBKDF2-SHA256 key, in Base64.
        internal static string HashPassword(string password)
        {
            // A fresh salt on every call means the same password gives a different string each
            // time, which is why Login cannot find salted accounts by equality and calls
            // PasswordMatches instead. 16 salt bytes plus 32 key bytes make 48, which Base64
            // writes as 64 characters.
            byte[] salt = RandomNumberGenerator.GetBytes(16);
            byte[] key = Rfc2898DeriveBytes.Pbkdf2(password, salt, 100000, HashAlgorithmName.SHA256, 32);
            return Convert.ToBase64String(salt.Concat(key).ToArray());
        }

        static bool PasswordMatches(string storedPassword, string password)
        {
            // The first 16 bytes are the salt and the rest the key. A value not decoding to
            // exactly 48 bytes is rejected without deriving; otherwise the derived key is compared
            // in fixed time, and the iteration count, hash and key length must stay equal to
            // HashPassword's or every check fails.
            byte[] stored = Convert.FromBase64String(storedPassword);
            return stored.Length == 48 && CryptographicOperations.FixedTimeEquals(stored.AsSpan(16),
                Rfc2898DeriveBytes.Pbkdf2(password, stored[..16], 100000, HashAlgorithmName.SHA256, 32));
        }


        [HttpDelete("{userID}")]
        [Authorize(Roles = "Administrator,Director,Human Resource Manager")]
        public async Task<IActionResult> Delete(int userID)
        {
            try
            {

                var existingUser = await _repository.GetUserDetailsAsync(userID);
                if (existingUser == null)
                {
                    return NotFound();
                }

                // An unknown id already got 404; a committed delete answers 202 with no body, and
                // a save reporting false gives 400.
                _repository.Delete(existingUser);


                if (await _repository.SaveChangesAsync())
                {
                    return this.StatusCode(StatusCodes.Status202Accepted);
                }
            }
            catch (Exception e)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure " + e.Message);
            }

            return BadRequest();
        }
    }
}
