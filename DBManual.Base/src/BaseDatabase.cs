using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.ComponentModel;
using Microsoft.ApplicationBlocks.Data;
using System.Security.Permissions;
 
 
namespace DBManual.Base
{
	/// <summary>
	/// BaseDatabase Abstract Class to get release of Database_Provider Type restrictions
	/// </summary>
	public abstract class BaseDatabase
	{
		//Constructor				
		public BaseDatabase()
		{
			// The provider list shared with the property grid is rebuilt from DatabaseTypes on
			// each construction, so one instance must exist before the Provider drop-down has
			// values.
			UpdateListofProviders();		
		}

		//Private Members
		private string _name;
		private string _userId;
		private string _password;
		private string _initialcatalog;
		private string _datasource;
		private string _provider;
		private string _oledbprovidername;
		/// <summary>
		/// Starts as an empty error so Error is never null before TestDatabase runs.
		/// </summary>
		private ErrorInfo _error=new ErrorInfo();

		#region Database Properties
		[Category("Database Settings"), Description("Gets or sets the friendly name of the database.")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		[Category("Database Settings"), Description("Gets or sets the user id for logging to the database.")]
		public string UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}

		[Category("Database Settings"), Description("Gets or sets the password for logging to the database.")]
		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		[Category("Database Settings"), Description("Gets or sets the Initial Catalog (Database name).")]
		public string InitialCatalog
		{
			get { return _initialcatalog; }
			set { _initialcatalog = value; }
		}

		[Category("Database Settings"), Description("Gets or sets the Datasource of the database.")]
		public string DataSource
		{
			get { return _datasource; }
			set { _datasource = value; }
		}

		[Category("Database Settings"), Description("Gets or sets the Database Provider (MSQL SERVER,Oracle)."), TypeConverter(typeof(DBDocRuleConverter))]
		public string Provider
		{
			get { return _provider; }
			set { _provider = value;}
		}

		[Category("Internal Settings"),Browsable(false)]
		protected string OleDBProviderName
		{
			get { return _oledbprovidername; }
			set { _oledbprovidername = value; }
		}

		[Browsable(false),Category("Database Settings"), Description("Gets the Connectionstring used for accessing the database (readonly).")]
		public string ConnectionString
		{
			get 
			{
				// With UserId "sa", Password "x", catalog "Docs" and source "srv" under provider
				// "MSSQL" this gives "User ID=sa;Password=x;Initial Catalog=Docs;Data Source=srv".
				System.Text.StringBuilder connString=new System.Text.StringBuilder("");
				connString.Append("User ID=");
				connString.Append(UserId);
				connString.Append(";Password=");
				connString.Append(Password);
				// Initial Catalog is appended only when Provider is exactly "MSSQL"; any other
				// value leaves the catalog out.
				if (Provider=="MSSQL")
				{
					connString.Append(";Initial Catalog=");
					connString.Append(InitialCatalog);
				}
				connString.Append(";Data Source=");
				connString.Append(DataSource);

				return connString.ToString();
			}			
		}

		[Category("Database Settings"),Browsable(false), Description("Gets the error class with the last error message")]
		public ErrorInfo Error
		{
			get { return _error; }
			set { _error = value; }
		}
		#endregion

		#region Abstract Methods
		public abstract void testAbsctraction();	
		//Get database objects of the specified type
		public abstract System.Data.DataSet GetDatabaseObjects(string type);
		#endregion

		#region Private Methods		
		//Update the list of providers used for the property grid selection,
		//List is made by getting all the members of the DatabaseTypes Struct
		private void UpdateListofProviders()
		{			
			//Reflection used to items from the DatabaseTypes struct
			System.Reflection.FieldInfo[] fields=typeof(DatabaseTypes).GetFields();
			if (fields!=null)
			{
				int ruleCount=fields.Length;
				// The array is sized from the field count, one slot per constant, so counter never
				// runs past its end.
				HE_GlobalVars._ListofRules=new string[ruleCount];
				int counter=0;
				foreach (System.Reflection.FieldInfo field in fields)
				{
					HE_GlobalVars._ListofRules[counter]= field.Name;
					counter++;
				}
			}
		}
		#endregion		

		#region Public Methods			
		/// <summary>
		/// Test the connection to the database using the settings provided.
		/// </summary>
		/// <returns>If the connection is invalid(Wrong password for example) false is returned and Error holds the message.
		/// Otherwise true is returned to signify a valid connection.
		/// </returns> 
		/// 
		public bool TestDatabase()
		{
			// The environment permission is asserted for the rest of the call, before the OLE DB
			// connection is opened.
			EnvironmentPermission ep=new EnvironmentPermission(PermissionState.Unrestricted);
			ep.Assert();
			try
			{  
				// The OLE DB provider name is prefixed to the shared connection string, so it must
				// come from the subclass constructor.
				// The connection is disposed also when Open fails.
				using (OleDbConnection dbTest=new OleDbConnection("PROVIDER="+OleDBProviderName+";"+ConnectionString))
				{
					dbTest.Open();					
					dbTest.Close();                				
				}
				// On success the last error is replaced by an empty one, so an old message is not
				// left behind.
				Error=new ErrorInfo();
				return true;
			}			
			catch (OleDbException oleError)
			{
				Error=new ErrorInfo(100,oleError.Message);
				return false;
			}											
		}

		//Return the number of objects with a specified type
		public int GetNumberOfObjects(string type)
		{
			//type is requried.
			if (type!=null && type.Length>0)
			{
				string query="SELECT COUNT(name) as hCount FROM sysobjects where xtype=@type";
				// The query runs through SqlClient with the same connection string, not through
				// OLE DB. The cast to int relies on COUNT returning an int.
				return (int)SqlHelper.ExecuteScalar(ConnectionString,CommandType.Text,query,new SqlParameter("@type",type));
			}
			else
			return 0;
		}
		#endregion
	}
}
