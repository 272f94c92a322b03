-- Stand-in SQL Server database "Shop" in the sys* form (SqlServer kind, and 002's classes): the
-- server's system tables, as SQLite tables with the columns that the project's queries read.
CREATE TABLE sysobjects (id INTEGER, name TEXT, xtype TEXT, category INTEGER, parent_obj INTEGER);
INSERT INTO sysobjects VALUES
 (1, 'Customers', 'U', 0, 0),
 (2, 'Orders', 'U', 0, 0),
 (3, 'vwCustomerOrders', 'V', 0, 0),
 (4, 'spAddOrder', 'P', 0, 0),
 (5, 'fnCustomerOrders', 'TF', 0, 0),
 (6, 'TR_Orders_Insert', 'TR', 0, 2),
 (7, 'PK_Customers', 'PK', 0, 1),
 (8, 'PK_Orders', 'PK', 0, 2),
 (9, 'FK_Orders_Customers', 'F', 0, 2),
 (10, 'sp_helpdiagrams', 'P', 2, 0);

-- A type row is named by its xusertype; sysname shares nvarchar's xtype.
CREATE TABLE systypes (xtype INTEGER, xusertype INTEGER, name TEXT, status INTEGER);
INSERT INTO systypes VALUES (56, 56, 'int', 0), (61, 61, 'datetime', 0), (106, 106, 'decimal', 0), (231, 231, 'nvarchar', 0), (231, 256, 'sysname', 0);

CREATE TABLE syscolumns (id INTEGER, name TEXT, colid INTEGER, colorder INTEGER, xtype INTEGER, xusertype INTEGER, length INTEGER, colstat INTEGER, isOutParam INTEGER, offset INTEGER, isnullable INTEGER);
INSERT INTO syscolumns VALUES
 (1, 'CustomerID', 1, 1, 56, 56, 4, 1, 0, 2, 0),
 (1, 'Name', 2, 2, 231, 231, 100, 0, 0, -1, 0),
 (1, 'Email', 3, 3, 231, 231, 200, 0, 0, -2, 1),
 (2, 'OrderID', 1, 1, 56, 56, 4, 1, 0, 2, 0),
 (2, 'CustomerID', 2, 2, 56, 56, 4, 0, 0, 6, 0),
 (2, 'OrderDate', 3, 3, 61, 61, 8, 0, 0, 10, 0),
 (2, 'Amount', 4, 4, 106, 106, 9, 0, 0, 18, 1),
 (3, 'CustomerName', 1, 1, 231, 231, 100, 0, 0, -1, 0),
 (3, 'OrderID', 2, 2, 56, 56, 4, 0, 0, 2, 0),
 (3, 'Amount', 3, 3, 106, 106, 9, 0, 0, 6, 1),
 (4, '@CustomerID', 1, 1, 56, 56, 4, 0, 0, 0, 1),
 (4, '@Amount', 2, 2, 106, 106, 9, 0, 0, 0, 1),
 (4, '@OrderID', 3, 3, 56, 56, 4, 0, 1, 0, 1),
 (5, '@CustomerID', 1, 1, 56, 56, 4, 0, 0, 0, 1),
 (5, 'OrderID', 2, 2, 56, 56, 4, 0, 0, 2, 1),
 (5, 'Amount', 3, 3, 106, 106, 9, 0, 0, 6, 1);

CREATE TABLE sysproperties (id INTEGER, smallid INTEGER, type INTEGER, name TEXT, value TEXT);
INSERT INTO sysproperties VALUES
 (1, 0, 3, 'MS_Description', 'People and companies that place orders.'),
 (1, 2, 4, 'MS_Description', 'Full name of the customer.'),
 (1, 3, 4, 'MS_Description', 'E-mail address, when known.'),
 (2, 0, 3, 'MS_Description', 'Orders placed by customers.'),
 (2, 4, 4, 'MS_Description', 'Total amount of the order.'),
 (3, 0, 3, 'MS_Description', 'Each order with the name of its customer.'),
 (4, 0, 3, 'MS_Description', 'Adds an order for a customer and returns its number.'),
 (5, 0, 3, 'MS_Description', 'The orders of one customer.');

-- A long text spans several rows, numbered by colid (spAddOrder's are stored out of order).
CREATE TABLE syscomments (id INTEGER, colid INTEGER, text TEXT);
INSERT INTO syscomments VALUES
 (3, 1, 'CREATE VIEW vwCustomerOrders AS
SELECT Customers.Name AS CustomerName, Orders.OrderID, Orders.Amount
FROM Customers INNER JOIN Orders ON Orders.CustomerID = Customers.CustomerID'),
 (4, 2, '	SET @OrderID = SCOPE_IDENTITY()
END'),
 (4, 1, 'CREATE PROCEDURE spAddOrder @CustomerID int, @Amount decimal(9, 2), @OrderID int OUTPUT AS
BEGIN
	INSERT INTO Orders (CustomerID, OrderDate, Amount) VALUES (@CustomerID, GETDATE(), @Amount)
'),
 (5, 1, 'CREATE FUNCTION fnCustomerOrders (@CustomerID int) RETURNS TABLE AS
RETURN (SELECT OrderID, Amount FROM Orders WHERE CustomerID = @CustomerID)'),
 (6, 1, 'CREATE TRIGGER TR_Orders_Insert ON Orders FOR INSERT AS
UPDATE Orders SET OrderDate = GETDATE() WHERE OrderID IN (SELECT OrderID FROM inserted) AND OrderDate IS NULL');

-- status 2 marks a unique index (2048 a primary key).
CREATE TABLE sysindexes (id INTEGER, indid INTEGER, name TEXT, status INTEGER, used INTEGER, keys BLOB);
INSERT INTO sysindexes VALUES
 (1, 1, 'PK_Customers', 2050, 1, X'0100'),
 (2, 1, 'PK_Orders', 2050, 1, X'0100'),
 (2, 2, 'IX_Orders_CustomerID', 0, 1, X'0200'),
 (2, 3, '_WA_Sys_OrderDate', 0, 0, NULL);

CREATE TABLE sysforeignkeys (constid INTEGER, fkeyid INTEGER, fkey INTEGER, rkeyid INTEGER, rkey INTEGER, keyno INTEGER);
INSERT INTO sysforeignkeys VALUES (9, 2, 2, 1, 1, 1);

CREATE TABLE sysconstraints (constid INTEGER, id INTEGER, colid INTEGER);
INSERT INTO sysconstraints VALUES (7, 1, 0), (8, 2, 0), (9, 2, 0);

-- What each view, procedure, function and trigger (id) uses (depid).
CREATE TABLE sysdepends (id INTEGER, depid INTEGER);
INSERT INTO sysdepends VALUES (3, 1), (3, 2), (4, 2), (5, 2), (6, 2);

CREATE TABLE information_schema.key_column_usage (constraint_catalog TEXT, constraint_schema TEXT, constraint_name TEXT, table_catalog TEXT, table_schema TEXT, table_name TEXT, column_name TEXT, ordinal_position INTEGER);
INSERT INTO information_schema.key_column_usage VALUES
 ('Shop', 'dbo', 'PK_Customers', 'Shop', 'dbo', 'Customers', 'CustomerID', 1),
 ('Shop', 'dbo', 'PK_Orders', 'Shop', 'dbo', 'Orders', 'OrderID', 1),
 ('Shop', 'dbo', 'FK_Orders_Customers', 'Shop', 'dbo', 'Orders', 'CustomerID', 1);
