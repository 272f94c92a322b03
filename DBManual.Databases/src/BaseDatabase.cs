/*
 * Holds the connection settings and the abstract catalog-reading methods that each database kind
 * implements, plus the type converters used to edit those settings in a property grid.
 * Constructing any BaseDatabase fills the static provider list in HE_GlobalVars from the field
 * names of DatabaseTypes. DatabaseTypeConverter later reads that list to offer the Provider
 * choices, so the list is unset until an instance exists. ConnectionString is rebuilt from the
 * settings on every read. TestDatabase puts the subclass's OLE DB provider name in front of it to
 * try a connection and reports failures through OnError.
 */
#region Using

using System;
using System.ComponentModel;
using System.Reflection;
using System.Data;
using System.Security.Permissions;
using System.Text;
using DBManual.Base;

#endregion

namespace DBManual.Databases
{

	#region BaseDatabase

/// <summary>
/// Settings are plain fields with no validation; a subclass sets OleDBProviderName, which
/// TestDatabase inserts into the connection string as given.
/// </summary>
public abstract class BaseDatabase
{
	#region Constructor
	protected BaseDatabase()
	{
		// Runs on every construction and rebuilds the shared array each time, so all instances
		// share one list rather than owning one.
		UpdateListDatabaseTypes();
	}

                
	/// <summary>
	/// Reflects over the public fields of DatabaseTypes. Because each constant's value equals its
	/// name, storing fi.Name gives the same strings that ConnectionString compares Provider
	/// against, e.g. "SqlServer". The order is whatever GetFields returns.
	/// </summary>
	private static void UpdateListDatabaseTypes()
	{
		FieldInfo[] fields=typeof(DatabaseTypes).GetFields();
		if(fields!=null)
		{
			int nb_fields=fields.Length;
			HE_GlobalVars._ListofRules=new string[nb_fields];
			int counter=0;
			foreach(FieldInfo fi in fields)
			{
				HE_GlobalVars._ListofRules[counter]=fi.Name;
				counter++;
			}
		}
	}

	#endregion

	#region Member variables

	private string _name;
	private string _userId;
	private string _password;
	private string _initialcatalog;
	private string _datasource;
	private string _provider;
	private string _oledbprovidername;

	/// <summary>
	/// Each instance starts with its own empty list; the setter can replace it, null included.
	/// </summary>
	private System.Collections.ArrayList _seealso =new System.Collections.ArrayList() ;
	private bool _haspackages;
	#endregion

	#region Properties

	[Category("Database Settings")]
	[Description("Gets or sets the friendly name of the database.")]
	public string Name
	{
		get{return this._name; }
		set{this._name = value; }
	}

	[Description("Gets or sets the user id for logging to the database."), 
     Category("Database Settings")]
	public string UserId
	{
		get{return this._userId; }
		set{this._userId = value; }
	}

	[Description("Gets or sets the password for logging to the database."), 
     Category("Database Settings")]
	public string Password
	{
		get{return this._password; }
		set{this._password = value; }
	}

	[Category("Database Settings"),
     Description("Gets or sets the Initial Catalog (Database name).")]
	public string InitialCatalog
	{
		get{return this._initialcatalog; }
		set{this._initialcatalog = value; }
	}

	[Description("Gets or sets the Datasource of the database.")]
	[Category("Database Settings")]
	public string DataSource
	{
		get{return this._datasource; }
		set{this._datasource = value; }
	}

	/// <summary>
	/// The converter limits editing to the names in the shared provider list.
	/// </summary>
	[Category("Database Settings"),
	TypeConverter(typeof(DatabaseTypeConverter)),
	Description("Gets or sets the Database Provider (MSQL SERVER,Oracle).")]
	public string Provider
	{
		get{return this._provider; }
		set{this._provider = value; }
	}

	/// <summary>
	/// Protected and hidden, so it is absent from the grid and from GetConfigurationDataTable,
	/// which reflects only public properties.
	/// </summary>
	[Category("Internal Settings"), Browsable(false)]
	protected string OleDBProviderName
	{
		get{return this._oledbprovidername; }
		set{this._oledbprovidername = value; }
	}


	[Category("Database Settings"),Browsable(false)]
	[Description("Gets the Seealso string  (readonly).")]
	public System.Collections.ArrayList SeeAlso
	{
		get{return this._seealso; }
		set{this._seealso = value; }
	}

	[Category("Database Settings"), 
	Browsable(false),
    Description("Gets the Connectionstring used for accessing the database (readonly).")]
	public string ConnectionString
	{
		// Example: UserId "sa", Password "x", InitialCatalog "Docs", DataSource "srv" and Provider
		// "SqlServer" give "User ID=sa;Password=x;Initial Catalog=Docs;Data Source=srv". The
		// comparison is exact, so "SqlServer2005", "Oracle" and "MsAccess" get no Initial Catalog
		// part. Values are appended unquoted.
		get
		{
	    
			StringBuilder strBuilder=new StringBuilder("");
			strBuilder.Append("User ID=");
			strBuilder.Append(UserId);
			strBuilder.Append(";Password=");
			strBuilder.Append(Password);
			if(Provider=="SqlServer")
			{
				strBuilder.Append(";Initial Catalog=");
				strBuilder.Append(InitialCatalog);
			}
			strBuilder.Append(";Data Source=");
			strBuilder.Append(DataSource);

			return strBuilder.ToString();
		}
	}

	[Category("Database Settings"), 
	Description("gets or sets if the database has packages"),Browsable(false)]
	public bool HasPackages
	{
		get{ return this._haspackages;}
		set{ this._haspackages=value;}

	}

	#endregion

	#region Event declarations

	public delegate void DatabaseErrorEventHandler(object sender, DBDocumenterErrorEventArgs e);

	public event DatabaseErrorEventHandler OnError;

	#endregion

	#region Private methods

	/// <summary>
	/// Raises OnError only when a handler is attached; otherwise the message is dropped.
	/// </summary>
	private void SetError(string errorMessage)
	{
		if(OnError != null) 
		{
			OnError(this, new DBDocumenterErrorEventArgs(errorMessage));
		}
	}

	#endregion

	#region
	public abstract DataSet GetDatabaseObjects(string type);
	public abstract int GetNumberOfObjects(string type);
	public abstract string GetDescription(string objectName);
	public abstract DataSet GetFields(string objectName,string objectType);
	public abstract string GetComment(string objectName,string objectType);
	public abstract DataSet GetIndexes(string objectName);
	public abstract DataSet GetRelationships(string objectName);
	public abstract DataSet GetPackagesObjects(string objectName);
	public abstract DataSet GetTriggers(string objectName);
	public abstract DataSet GetTrigger(string objectName);
	public abstract DataSet GetDependsOnObject(string objectName);
	public abstract string GetSourceCode(string groupName,string objectName);

	/// <summary>
	/// Returns true when a connection opens with "PROVIDER=", OleDBProviderName and
	/// ConnectionString. Any exception is passed to OnError and turned into false rather than
	/// thrown.
	/// </summary>
	public bool TestDatabase()
	{
		EnvironmentPermission readPermission = new EnvironmentPermission(PermissionState.Unrestricted);
		// Asserts unrestricted environment permission for the rest of this method, so the
		// code-access security check made while opening stops at this frame instead of checking
		// callers.
		readPermission.Assert();

		try
		{
			// The connection is disposed also when Open fails.
			using (System.Data.OleDb.OleDbConnection oConn=new System.Data.OleDb.OleDbConnection("PROVIDER="+ OleDBProviderName +";" +ConnectionString))
			{
				oConn.Open();
				oConn.Close();
			}
			return true;

		}
		catch(System.Data.OleDb.OleDbException ex)
		{
			SetError(ex.Message);
			return false;
		}
		catch(Exception ex)
		{
			SetError(ex.Message);
			return false;
		}
	}

	#endregion

	#region base class implementation

	/// <summary>
	/// Builds a one-row table with one column per public property declared on BaseDatabase. It
	/// reflects on that type rather than the instance's, so properties added by subclasses are left
	/// out. The row holds this instance's current values, including Password and the computed
	/// ConnectionString.
	/// </summary>
	public DataTable GetConfigurationDataTable()
	{
		DataTable dtbl=new DataTable("DatabaseSettings");
		// The invariant locale keeps the table's culture-sensitive behaviour the same on every
		// machine.
		dtbl.Locale = System.Globalization.CultureInfo.InvariantCulture;
		PropertyInfo[] properties=typeof(BaseDatabase).GetProperties();
		if(properties!=null && properties.Length>0)
		{
			foreach (PropertyInfo prop in properties) 
			{
				dtbl.Columns.Add(prop.Name);
			}
			DataRow row=dtbl.NewRow();
			foreach (PropertyInfo prop in properties)
			{
				row[prop.Name]=prop.GetValue(this,null);
			}
			dtbl.Rows.Add(row);
		}
		return dtbl;
	}


	#endregion

}
	#endregion


	#region DatabasesConverter

/// <summary>
/// Use this Converter to display custom Types in design mode. 
/// </summary>
public class DatabasesConverter : ExpandableObjectConverter
{
	#region Constructor

	public DatabasesConverter() : base()
	{
	}

	#endregion

	#region Methods

	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
	{
		return base.CanConvertTo (context, destinationType);
	}

	/// <summary>
	/// Returns the fixed caption whatever the value or destination type.
	/// </summary>
	public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
	{
		return "Database info";
	}

	#endregion

}

	#endregion


	#region DatabaseTypes

public class DatabaseTypeConverter : StringConverter
{
	/// <summary>
	/// Together with GetStandardValuesExclusive returning true, the grid shows a drop-down that
	/// accepts only the listed names.
	/// </summary>
	public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
	{
		return true;
	}

	public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
	{
		return true;
	}

	public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
	{
		// Reads the array filled by BaseDatabase's constructor.
		return new TypeConverter.StandardValuesCollection(HE_GlobalVars._ListofRules);
	}
}

public class DatabaseTypes
{
	#region constants types

	public const string SqlServer ="SqlServer"; 
	public const string Oracle="Oracle";
	public const string MsAccess="MsAccess"; 
	public const string SqlServer2005="SqlServer2005";
	
	#endregion
}

/// <summary>
/// The private constructor prevents instances; the class only carries the shared static list.
/// </summary>
internal class HE_GlobalVars
{
	private HE_GlobalVars()
	{}
	#region Member Variables

	internal static string[] _ListofRules;

	#endregion
}

	#endregion

}
