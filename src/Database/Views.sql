-- The three views that the model maps with ToView, written for SQLite. Run once, after the tables.
-- The model reads their name columns as required, so rows are joined, not left-joined, to them.

-- Each line item with its latest price and its package type, unit and site type names.
CREATE VIEW "GetLineItemPrices" AS
SELECT li."Line_Item_ID" AS "line_Item_Id", li."Line_Item_Name", p."Price", p."price_Set_Date",
    li."SAP_Material_ID", li."Vendor_Material_Number", pt."Package_Type_Name", ut."Unit_Name", st."Site_Type_Name"
FROM "Line_Item" li
JOIN "Price" p ON p."Price_ID" = (SELECT p2."Price_ID" FROM "Price" p2 WHERE p2."Line_Item_ID" = li."Line_Item_ID"
    ORDER BY p2."price_Set_Date" DESC, p2."Price_ID" DESC LIMIT 1)
JOIN "Package_Type" pt ON pt."Package_Type_ID" = li."Package_Type_ID"
JOIN "Unit_Type" ut ON ut."Unit_Type_ID" = li."Unit_Type_ID"
JOIN "Site_Type" st ON st."Site_Type_ID" = li."Site_Type_ID";

-- Each quote line item with its quote, line item name, latest price, quantity, project and client names.
CREATE VIEW "AllQuoteLineItems" AS
SELECT q."ClientQuote_ID" AS "Client_Quote_ID", q."Line_Item_ID", li."Line_Item_Name", p."Price",
    q."LineItem_Quantity", pr."Project_Name", c."Client_Name"
FROM "Client_Quote_Line_Item" q
JOIN "Line_Item" li ON li."Line_Item_ID" = q."Line_Item_ID"
JOIN "Price" p ON p."Price_ID" = (SELECT p2."Price_ID" FROM "Price" p2 WHERE p2."Line_Item_ID" = li."Line_Item_ID"
    ORDER BY p2."price_Set_Date" DESC, p2."Price_ID" DESC LIMIT 1)
JOIN "Client_Quote" cq ON cq."Client_Quote_ID" = q."ClientQuote_ID"
JOIN "Project" pr ON pr."Project_ID" = cq."Project_ID"
JOIN "Client" c ON c."Client_ID" = pr."Client_ID";

-- The User_Login columns.
CREATE VIEW "ReadUserLogin" AS
SELECT "User_ID", "Employee_ID", "User_Email", "Username", "User_Password", "SecurityQuestion", "SecurityAnswer"
FROM "User_Login";
