/*
 * Documents each example project into a fresh folder and checks its pages for what each database
 * kind's catalog holds: SQL Server system tables, the information schema, Oracle's dictionary with
 * package procedures, and an Access file's schema. Every page test also gets the link check in
 * Repository.Document, so a link to an unwritten page fails it. Other tests call BaseObject and
 * the database classes directly, check that TestDatabase reports success and a missing file, and
 * list the compiled help file with chmls.
 */
using System.Data;
using System.IO;
using DBManual.Base;
using DBManual.Projects;
using Xunit;

namespace DBManual.Tests
{
	public class DatabaseKindTests
	{
		[Fact]
		public void SqlServerPagesShowWhatTheSysTablesHold()
		{
			string folder = Repository.Document(Repository.Open("SqlServer"));
			// Pages are named DBManual.<type code>.<name>.html, with U for tables, V for views, P
			// for procedures, TR for triggers and TF for the functions tested here. The table page
			// must link to its trigger and function pages.
			string orders = Repository.Page(folder, "DBManual.U.Orders.html");
			Assert.Contains("<img src=\"key.gif\" />", orders);
			Assert.Contains("Master table: <a href=\"DBManual.U.Customers.html\">Customers</a>", orders);
			Assert.Contains("checked.gif", orders);
			Assert.Contains("Orders placed by customers.", orders);
			Assert.Contains("Total amount of the order.", orders);
			Assert.Contains("IX_Orders_CustomerID", orders);
			Assert.Contains("href=\"DBManual.TR.TR_Orders_Insert.html\"", orders);
			Assert.Contains("href=\"DBManual.TF.fnCustomerOrders.html\"", orders);
			// Trigger source is expected with each space written as &nbsp;, whereas the view page
			// below keeps plain spaces before its <br>.
			Assert.Contains("CREATE&nbsp;TRIGGER&nbsp;TR_Orders_Insert", Repository.Page(folder, "DBManual.TR.TR_Orders_Insert.html"));
			// spAddOrder's source spans two syscomments rows.
			Assert.Contains("VALUES (@CustomerID, GETDATE(), @Amount)<br> SET @OrderID = SCOPE_IDENTITY()<br>END", Repository.Page(folder, "DBManual.P.spAddOrder.html"));
			string view = Repository.Page(folder, "DBManual.V.vwCustomerOrders.html");
			Assert.Contains("CREATE VIEW vwCustomerOrders AS<br>", view);
			Assert.Contains("href=\"DBManual.U.Customers.html\"", view);
			Assert.Contains("Return Fields", Repository.Page(folder, "DBManual.TF.fnCustomerOrders.html"));
			// System procedures (category 2) are left out of the list.
			Assert.DoesNotContain("sp_helpdiagrams", Repository.Page(folder, "DBManual.StoredProcedures.html"));
		}

		[Fact]
		public void BaseObjectAnswersFromTheSysTables()
		{
			// BaseObject takes a type code, a name and a connection string whose Data Source is
			// the script's path, given absolute here.
			string connection = "Data Source=" + Path.Combine(Repository.Root, "stubs", "databases", "SqlServer.sql");
			BaseObject orders = new BaseObject("U", "Orders", connection);
			Assert.Equal("Orders placed by customers.", orders.GetDescription());
			DataTable fields = orders.GetFields().Tables[0];
			// Rows come in column order: there are four columns, and the second is CustomerID.
			Assert.Equal(4, fields.Rows.Count);
			Assert.Equal("CustomerID", fields.Rows[1]["OBJECT_DETAIL_ColumnName"]);
			// The column name is spelled OBJECT_FieldLenght as the query returns it. The value is
			// trimmed before comparing, so padding around the 9 doesn't fail the test.
			Assert.Equal("9", fields.Rows[3]["OBJECT_FieldLenght"].ToString().Trim());
			// nvarchar and sysname share an xtype; each column still gives one row.
			DataTable customerFields = new BaseObject("U", "Customers", connection).GetFields().Tables[0];
			Assert.Equal(3, customerFields.Rows.Count);
			// The second Customers column must report nvarchar, not sysname.
			Assert.Equal("nvarchar", customerFields.Rows[1]["OBJECT_FieldType"]);
			Assert.StartsWith("CREATE VIEW vwCustomerOrders", new BaseObject("V", "vwCustomerOrders", connection).GetComment());
			// GetComment returns the raw source with \n line ends, the same text that spAddOrder's
			// page shows with <br>.
			Assert.EndsWith("SET @OrderID = SCOPE_IDENTITY()\nEND", new BaseObject("P", "spAddOrder", connection).GetComment());
		}

		/// <summary>
		/// Subclassed here only to reach BaseDocumenter's file-name constructor.
		/// </summary>
		private class Documenter : BaseDocumenter
		{
			public Documenter(string fileName) : base(fileName)
			{
			}
		}

		[Fact]
		public void BaseDocumenterOfAMissingFileKeepsTheDefaults()
		{
			// A file that doesn't exist leaves OutputDirectory at its default, which is compared
			// verbatim, backslashes included.
			Assert.Equal(".\\documentation\\", new Documenter("missing.xml").OutputDirectory);
		}

		[Fact]
		public void SqlServer2005PagesShowWhatTheInformationSchemaHolds()
		{
			string folder = Repository.Document(Repository.Open("SqlServer2005"));
			// In this kind, page names carry the owner, as in DBManual.U.dbo.Orders.html, and
			// links must use the same form.
			string orders = Repository.Page(folder, "DBManual.U.dbo.Orders.html");
			Assert.Contains("<img src=\"key.gif\" />", orders);
			Assert.Contains("checked.gif", orders);
			Assert.Contains("Total amount of the order.", orders);
			Assert.Contains("href=\"DBManual.U.dbo.Customers.html\"", orders);
			Assert.Contains("href=\"DBManual.V.dbo.vwCustomerOrders.html\"", orders);
			string view = Repository.Page(folder, "DBManual.V.dbo.vwCustomerOrders.html");
			Assert.Contains("CREATE VIEW dbo.vwCustomerOrders AS<br>SELECT c.Name AS CustomerName", view);
			// No &amp; may appear, so an ampersand escaped twice, such as &amp;nbsp;, fails the
			// page.
			Assert.DoesNotContain("&amp;", view);
			Assert.Contains("@Amount", Repository.Page(folder, "DBManual.P.dbo.spAddOrder.html"));
			Assert.Contains("RETURN (SELECT COUNT(*)", Repository.Page(folder, "DBManual.TF.dbo.fnOrderCount.html"));
		}

		[Fact]
		public void OraclePackagesListTheirProceduresWithTheirSource()
		{
			string folder = Repository.Document(Repository.Open("Oracle"));
			string contents = Repository.Page(folder, "Contents.html");
			// Each procedure of a package gets its own page,
			// DBManual.PA.<package>.<procedure>.html, linked from Contents.
			Assert.Contains("href=\"DBManual.PA.ORDER_PKG.cancel_order.html\"", contents);
			Assert.Contains("href=\"DBManual.PA.ORDER_PKG.ship_order.html\"", contents);
			string ship = Repository.Page(folder, "DBManual.PA.ORDER_PKG.ship_order.html");
			Assert.Contains("UPDATE&nbsp;orders&nbsp;SET&nbsp;order_date", ship);
			Assert.DoesNotContain("&amp;", ship);
			// With no DELETE allowed, package text that carries one may not be copied onto
			// ship_order's page.
			Assert.DoesNotContain("DELETE", ship);
			// cancel_order's END IF does not end the procedure.
			Assert.Contains("END&nbsp;IF;<br>&nbsp;&nbsp;END&nbsp;cancel_order;", Repository.Page(folder, "DBManual.PA.ORDER_PKG.cancel_order.html"));
			// ORDERS is in upper case, as Oracle's dictionary stores unquoted names. Its page must
			// flag a NONUNIQUE index and link to ADD_ORDER and ORDER_TOTAL.
			string orders = Repository.Page(folder, "DBManual.U.ORDERS.html");
			Assert.Contains("<img src=\"key.gif\" />", orders);
			Assert.Contains("NONUNIQUE", orders);
			Assert.Contains("href=\"DBManual.P.ADD_ORDER.html\"", orders);
			Assert.Contains("href=\"DBManual.TF.ORDER_TOTAL.html\"", orders);
			Assert.Contains("SELECT c.name AS customer_name", Repository.Page(folder, "DBManual.V.CUSTOMER_ORDERS.html"));
			// The schema's own account reads ALL_SOURCE.
			Assert.Contains("INSERT INTO orders (order_id", Repository.Page(folder, "DBManual.P.ADD_ORDER.html"));
			// The trigger body is expected with :NEW and := intact and its spaces written as
			// &nbsp;.
			Assert.Contains(":NEW.ORDER_DATE&nbsp;:=&nbsp;SYSDATE;", Repository.Page(folder, "DBManual.TR.ORDERS_BI.html"));
			// A key of two columns pairs them by position.
			DataTable returns = Repository.Open("Oracle").CurrentDatabase.GetRelationships("LINE_RETURNS").Tables[0];
			Assert.Equal(2, returns.Rows.Count);
			foreach (DataRow pair in returns.Rows)
			{
				Assert.Equal(pair["MasterColumn"], pair["DetailColumn"]);
			}
		}

		[Fact]
		public void MsAccessPagesShowTheJetSchemaOfTheDatabase()
		{
			string folder = Repository.Document(Repository.Open("MsAccess"));
			string customers = Repository.Page(folder, "DBManual.U.Customers.html");
			// Access column types show under Jet's names, Autonumber, Memo and further down
			// Currency. The index named PrimaryKey and the table and column descriptions must
			// appear too.
			Assert.Contains("Autonumber", customers);
			Assert.Contains("Memo", customers);
			Assert.Contains("checked.gif", customers);
			Assert.Contains("PrimaryKey", customers);
			Assert.Contains("People and firms that place orders.", customers);
			Assert.Contains("Address to which order confirmations are sent.", customers);
			// Parameter queries such as OrdersOfCustomer are listed with the stored procedures,
			// and their page shows the PARAMETERS clause.
			Assert.Contains("href=\"DBManual.P.OrdersOfCustomer.html\"", Repository.Page(folder, "DBManual.StoredProcedures.html"));
			Assert.Contains("PARAMETERS [Customer] Long; SELECT Orders.OrderID", Repository.Page(folder, "DBManual.P.OrdersOfCustomer.html"));
			string orders = Repository.Page(folder, "DBManual.U.Orders.html");
			Assert.Contains("Master table: <a href=\"DBManual.U.Customers.html\">Customers</a>", orders);
			Assert.Contains("Currency", orders);
			Assert.Contains("Unique", orders);
			// Select queries appear as views.
			Assert.Contains("SELECT Customers.Name, Orders.OrderID", Repository.Page(folder, "DBManual.V.CustomerOrders.html"));
			DBManual.Databases.BaseDatabase database = Repository.Open("MsAccess").CurrentDatabase;
			// GetSourceCode on the database itself returns each view's SQL, and a second view,
			// CustomerEmails, is checked the same way.
			Assert.Contains("Orders.OrderID", database.GetSourceCode("V", "CustomerOrders"));
			Assert.Contains("Customers.Email", database.GetSourceCode("V", "CustomerEmails"));
		}

		[Theory]
		[InlineData("SqlServer")]
		[InlineData("SqlServer2005")]
		[InlineData("Oracle")]
		[InlineData("MsAccess")]
		public void TestDatabaseOpensTheExampleAndReportsAMissingFile(string example)
		{
			Project project = Repository.Open(example);
			string error = null;
			// error is set only through OnError, so it stays null while the example's database
			// opens and then holds the message of the failing call.
			project.OnError += delegate(object sender, DBDocumenterErrorEventArgs e) { error = e.Message; };
			Assert.True(project.TestDatabase());
			Assert.Null(error);
			// The path is relative and resolves against the current directory, which Repository
			// moved to the root; the file does not exist there.
			project.CurrentDatabase.DataSource = Path.Combine("stubs", "databases", "missing.sql");
			Assert.False(project.TestDatabase());
			Assert.Contains("missing.sql", error);
		}

		[Fact]
		public void BaseDatabaseTestKeepsTheErrorOfAMissingFile()
		{
			// Built without a project, the database is given its DataSource as an absolute path.
			SQLServerDatabase database = new SQLServerDatabase();
			database.DataSource = Path.Combine(Repository.Root, "stubs", "databases", "SqlServer.sql");
			Assert.True(database.TestDatabase());
			database.DataSource = "missing.sql";
			Assert.False(database.TestDatabase());
			// After an earlier success, the failing call must still leave its error, with number
			// 100, in Error.
			Assert.Equal(100, database.Error.ErrorNumber);
		}

		[Fact]
		public void CompiledHtmlFilesTemplateWritesTheChm()
		{
			string folder = Repository.Document(Repository.Open("CompiledHtmlFiles"));
			// chmls lists the archive written into the output folder, and its entries are listed
			// with a leading slash.
			string listing = Repository.Run("chmls", "list \"" + Path.Combine(folder, "Shop.chm") + "\"");
			Assert.Contains("/DBManual.U.Orders.html", listing);
			Assert.Contains("/TableofContents.hhc", listing);
		}
	}
}
