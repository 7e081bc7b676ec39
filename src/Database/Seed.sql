-- Rows that no endpoint can make, run once with the schema: the employee types used as roles, one
-- Administrator with a sign-in (username admin, password Admin@2026, stored as its SHA-256 hex), and
-- the company's details that the invoices read.
INSERT INTO "Employee_Type" ("EmpType_Description") VALUES
    ('Administrator'), ('Director'), ('Operations Manager'), ('Human Resource Manager'), ('Financial Officer'),
    ('Health and Safety Officer'), ('Draftsperson'), ('Quality Control Officer');

INSERT INTO "Employee" ("EmpType_ID", "Emp_Name", "Emp_Surname", "Emp_Initials", "Emp_HomeAddress", "Emp_EmailAddress",
    "Emp_IDNumber", "Emp_Status", "Emp_Job", "PhoneNumber")
SELECT "EmpType_ID", 'System', 'Administrator', 'SA', '1 Main Road', 'admin@company.example',
    '8001015009087', 'Active', 'Administrator', '0820000000'
FROM "Employee_Type" WHERE "EmpType_Description" = 'Administrator';

INSERT INTO "User_Login" ("Employee_ID", "User_Email", "Username", "User_Password", "SecurityQuestion", "SecurityAnswer")
SELECT "Employee_ID", 'admin@company.example', 'admin', 'a36aef5a11c4073fbe60314fc9df530a9d5f986533594d1f5190742ff9e0e408',
    'First employer?', 'None'
FROM "Employee" WHERE "Emp_EmailAddress" = 'admin@company.example';

INSERT INTO "Company_Information" ("Company_Name", "Email_address", "Contact_person", "Company_Address", "VAT",
    "Registration_number", "TEL_number", "Fax", "Vendor_number", "BankName", "Account_Number", "Branch_Code")
VALUES ('Example Construction Company (Pty) Ltd', 'accounts@company.example', 'Accounts Office', '1 Main Road, Pretoria',
    '4000000000', '2020/000000/07', '0120000000', '0120000001', 'V000001', 'Example Bank', '1000000000', '250655');
