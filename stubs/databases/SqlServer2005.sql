-- Stand-in SQL Server 2005 database "Shop" in the INFORMATION_SCHEMA form (SqlServer2005 kind): the
-- catalog views, as SQLite tables in the attached schema information_schema, and the MS_Description
-- extended properties that ::fn_listextendedproperty reads.
CREATE TABLE information_schema.tables (TABLE_CATALOG TEXT, TABLE_SCHEMA TEXT, TABLE_NAME TEXT, TABLE_TYPE TEXT);
INSERT INTO information_schema.tables VALUES
 ('Shop', 'dbo', 'Customers', 'BASE TABLE'),
 ('Shop', 'dbo', 'Orders', 'BASE TABLE'),
 ('Shop', 'dbo', 'vwCustomerOrders', 'VIEW');

CREATE TABLE information_schema.columns (TABLE_CATALOG TEXT, TABLE_SCHEMA TEXT, TABLE_NAME TEXT, COLUMN_NAME TEXT, ORDINAL_POSITION INTEGER, IS_NULLABLE TEXT, DATA_TYPE TEXT, CHARACTER_MAXIMUM_LENGTH INTEGER);
INSERT INTO information_schema.columns VALUES
 ('Shop', 'dbo', 'Customers', 'CustomerID', 1, 'NO', 'int', NULL),
 ('Shop', 'dbo', 'Customers', 'Name', 2, 'NO', 'nvarchar', 50),
 ('Shop', 'dbo', 'Customers', 'Email', 3, 'YES', 'nvarchar', 100),
 ('Shop', 'dbo', 'Orders', 'OrderID', 1, 'NO', 'int', NULL),
 ('Shop', 'dbo', 'Orders', 'CustomerID', 2, 'NO', 'int', NULL),
 ('Shop', 'dbo', 'Orders', 'OrderDate', 3, 'NO', 'datetime', NULL),
 ('Shop', 'dbo', 'Orders', 'Amount', 4, 'YES', 'decimal', NULL),
 ('Shop', 'dbo', 'vwCustomerOrders', 'CustomerName', 1, 'NO', 'nvarchar', 50),
 ('Shop', 'dbo', 'vwCustomerOrders', 'OrderID', 2, 'NO', 'int', NULL),
 ('Shop', 'dbo', 'vwCustomerOrders', 'Amount', 3, 'YES', 'decimal', NULL);

CREATE TABLE information_schema.views (TABLE_CATALOG TEXT, TABLE_SCHEMA TEXT, TABLE_NAME TEXT, VIEW_DEFINITION TEXT);
INSERT INTO information_schema.views VALUES ('Shop', 'dbo', 'vwCustomerOrders', 'CREATE VIEW dbo.vwCustomerOrders AS
SELECT c.Name AS CustomerName, o.OrderID, o.Amount
FROM dbo.Customers c INNER JOIN dbo.Orders o ON o.CustomerID = c.CustomerID');

CREATE TABLE information_schema.view_table_usage (VIEW_CATALOG TEXT, VIEW_SCHEMA TEXT, VIEW_NAME TEXT, TABLE_CATALOG TEXT, TABLE_SCHEMA TEXT, TABLE_NAME TEXT);
INSERT INTO information_schema.view_table_usage VALUES
 ('Shop', 'dbo', 'vwCustomerOrders', 'Shop', 'dbo', 'Customers'),
 ('Shop', 'dbo', 'vwCustomerOrders', 'Shop', 'dbo', 'Orders');

CREATE TABLE information_schema.routines (SPECIFIC_CATALOG TEXT, SPECIFIC_SCHEMA TEXT, SPECIFIC_NAME TEXT, ROUTINE_TYPE TEXT, ROUTINE_DEFINITION TEXT);
INSERT INTO information_schema.routines VALUES
 ('Shop', 'dbo', 'spAddOrder', 'PROCEDURE', 'CREATE PROCEDURE dbo.spAddOrder @CustomerID int, @Amount decimal(9, 2) AS
BEGIN
	INSERT INTO dbo.Orders (CustomerID, OrderDate, Amount) VALUES (@CustomerID, GETDATE(), @Amount)
END'),
 ('Shop', 'dbo', 'fnOrderCount', 'FUNCTION', 'CREATE FUNCTION dbo.fnOrderCount (@CustomerID int) RETURNS int AS
BEGIN
	RETURN (SELECT COUNT(*) FROM dbo.Orders WHERE CustomerID = @CustomerID)
END');

CREATE TABLE information_schema.parameters (SPECIFIC_CATALOG TEXT, SPECIFIC_SCHEMA TEXT, SPECIFIC_NAME TEXT, ORDINAL_POSITION INTEGER, PARAMETER_MODE TEXT, PARAMETER_NAME TEXT, DATA_TYPE TEXT, CHARACTER_MAXIMUM_LENGTH INTEGER);
INSERT INTO information_schema.parameters VALUES
 ('Shop', 'dbo', 'spAddOrder', 1, 'IN', '@CustomerID', 'int', NULL),
 ('Shop', 'dbo', 'spAddOrder', 2, 'IN', '@Amount', 'decimal', NULL),
 ('Shop', 'dbo', 'fnOrderCount', 1, 'IN', '@CustomerID', 'int', NULL);

CREATE TABLE information_schema.table_constraints (CONSTRAINT_CATALOG TEXT, CONSTRAINT_SCHEMA TEXT, CONSTRAINT_NAME TEXT, TABLE_CATALOG TEXT, TABLE_SCHEMA TEXT, TABLE_NAME TEXT, CONSTRAINT_TYPE TEXT);
INSERT INTO information_schema.table_constraints VALUES
 ('Shop', 'dbo', 'PK_Customers', 'Shop', 'dbo', 'Customers', 'PRIMARY KEY'),
 ('Shop', 'dbo', 'UQ_Customers_Email', 'Shop', 'dbo', 'Customers', 'UNIQUE'),
 ('Shop', 'dbo', 'PK_Orders', 'Shop', 'dbo', 'Orders', 'PRIMARY KEY'),
 ('Shop', 'dbo', 'FK_Orders_Customers', 'Shop', 'dbo', 'Orders', 'FOREIGN KEY');

CREATE TABLE information_schema.key_column_usage (CONSTRAINT_CATALOG TEXT, CONSTRAINT_SCHEMA TEXT, CONSTRAINT_NAME TEXT, TABLE_CATALOG TEXT, TABLE_SCHEMA TEXT, TABLE_NAME TEXT, COLUMN_NAME TEXT, ORDINAL_POSITION INTEGER);
INSERT INTO information_schema.key_column_usage VALUES
 ('Shop', 'dbo', 'PK_Customers', 'Shop', 'dbo', 'Customers', 'CustomerID', 1),
 ('Shop', 'dbo', 'UQ_Customers_Email', 'Shop', 'dbo', 'Customers', 'Email', 1),
 ('Shop', 'dbo', 'PK_Orders', 'Shop', 'dbo', 'Orders', 'OrderID', 1),
 ('Shop', 'dbo', 'FK_Orders_Customers', 'Shop', 'dbo', 'Orders', 'CustomerID', 1);

CREATE TABLE information_schema.constraint_column_usage (TABLE_CATALOG TEXT, TABLE_SCHEMA TEXT, TABLE_NAME TEXT, COLUMN_NAME TEXT, CONSTRAINT_CATALOG TEXT, CONSTRAINT_SCHEMA TEXT, CONSTRAINT_NAME TEXT);
INSERT INTO information_schema.constraint_column_usage VALUES
 ('Shop', 'dbo', 'Customers', 'CustomerID', 'Shop', 'dbo', 'PK_Customers'),
 ('Shop', 'dbo', 'Customers', 'Email', 'Shop', 'dbo', 'UQ_Customers_Email'),
 ('Shop', 'dbo', 'Orders', 'OrderID', 'Shop', 'dbo', 'PK_Orders'),
 ('Shop', 'dbo', 'Orders', 'CustomerID', 'Shop', 'dbo', 'FK_Orders_Customers');

CREATE TABLE information_schema.referential_constraints (CONSTRAINT_CATALOG TEXT, CONSTRAINT_SCHEMA TEXT, CONSTRAINT_NAME TEXT, UNIQUE_CONSTRAINT_CATALOG TEXT, UNIQUE_CONSTRAINT_SCHEMA TEXT, UNIQUE_CONSTRAINT_NAME TEXT);
INSERT INTO information_schema.referential_constraints VALUES ('Shop', 'dbo', 'FK_Orders_Customers', 'Shop', 'dbo', 'PK_Customers');

-- Extended properties by the objects they are set on (levels 0 to 2).
CREATE TABLE extended_properties (level0type TEXT, level0name TEXT, level1type TEXT, level1name TEXT, level2type TEXT, level2name TEXT, name TEXT, value TEXT);
INSERT INTO extended_properties VALUES
 ('SCHEMA', 'dbo', 'TABLE', 'Customers', NULL, NULL, 'MS_Description', 'People and companies that place orders.'),
 ('SCHEMA', 'dbo', 'TABLE', 'Customers', 'COLUMN', 'Name', 'MS_Description', 'Full name of the customer.'),
 ('SCHEMA', 'dbo', 'TABLE', 'Customers', 'COLUMN', 'Email', 'MS_Description', 'E-mail address, when known.'),
 ('SCHEMA', 'dbo', 'TABLE', 'Orders', NULL, NULL, 'MS_Description', 'Orders placed by customers.'),
 ('SCHEMA', 'dbo', 'TABLE', 'Orders', 'COLUMN', 'Amount', 'MS_Description', 'Total amount of the order.'),
 ('SCHEMA', 'dbo', 'VIEW', 'vwCustomerOrders', NULL, NULL, 'MS_Description', 'Each order with the name of its customer.'),
 ('SCHEMA', 'dbo', 'PROCEDURE', 'spAddOrder', NULL, NULL, 'MS_Description', 'Adds an order for a customer.');
