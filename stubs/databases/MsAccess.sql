-- Stand-in Access database "Shop" (MsAccess kind): an ordinary SQLite database with real tables,
-- keys, indexes and views, in the Access file's place. The OLE DB stand-in computes Jet's schema
-- rowsets from it; its own tables MSysStoredQueries and MSysDescriptions hold the stored query and
-- the descriptions that Jet would keep in its system objects.
CREATE TABLE Customers (
	CustomerID INTEGER PRIMARY KEY,
	Name VARCHAR(50) NOT NULL,
	Email VARCHAR(100),
	Notes MEMO
);
CREATE TABLE Orders (
	OrderID INTEGER PRIMARY KEY,
	CustomerID INTEGER REFERENCES Customers (CustomerID),
	OrderDate DATETIME NOT NULL,
	Amount CURRENCY
);
CREATE INDEX CustomerID ON Orders (CustomerID);
CREATE UNIQUE INDEX OrderDate ON Orders (OrderDate, CustomerID);
CREATE VIEW CustomerOrders AS SELECT Customers.Name, Orders.OrderID, Orders.Amount FROM Customers INNER JOIN Orders ON Orders.CustomerID = Customers.CustomerID;
CREATE VIEW CustomerEmails AS SELECT Customers.Name, Customers.Email FROM Customers;
INSERT INTO Customers VALUES (1, 'Northwind Traders', 'orders@northwind.example', NULL);
INSERT INTO Orders VALUES (1, 1, '2026-12-01', 120.50);
CREATE TABLE MSysStoredQueries (Name TEXT PRIMARY KEY, Definition TEXT NOT NULL);
INSERT INTO MSysStoredQueries VALUES ('OrdersOfCustomer', 'PARAMETERS [Customer] Long; SELECT Orders.OrderID, Orders.OrderDate, Orders.Amount FROM Orders WHERE Orders.CustomerID = [Customer];');
CREATE TABLE MSysDescriptions (ObjectName TEXT NOT NULL, ColumnName TEXT, Description TEXT NOT NULL);
INSERT INTO MSysDescriptions VALUES ('Customers', NULL, 'People and firms that place orders.');
INSERT INTO MSysDescriptions VALUES ('Customers', 'Email', 'Address to which order confirmations are sent.');
INSERT INTO MSysDescriptions VALUES ('Orders', 'Amount', 'Total amount of the order.');
