using System;
using System.Data;
using System.Reflection;
using System.IO;
using DBManual.Databases;
using DBManual.Templates;
using DBManual.Base;
using BaseDatabase = DBManual.Databases.BaseDatabase;
using OracleDatabase = DBManual.Databases.OracleDatabase;
using System.ComponentModel;
using System.Globalization;


namespace DBManual.Projects
{
	/// <summary>
	/// Project defintion
	/// </summary>
	public class Project
	{
		/// <summary>
		/// Delegate for Project Errors
		/// </summary>
		public delegate void ProjectErrorEventHandler(object sender, DBDocumenterErrorEventArgs e);
		/// <summary>
		/// Delegate for Status Events
		/// </summary>
		public delegate void ProjectStatusEventHandler(object sender, DBDocumentorStatusEventArgs e);
		
		private BaseDatabase currentdatabase = null;
		private BaseTemplate currenttemplate = null;
		/// <summary>
		/// Database settings
		/// </summary>
		[Category("Configuration Settings"),
			Description("Gets or sets the database settings."),
			TypeConverter(typeof(DatabasesConverter))]
		public BaseDatabase CurrentDatabase
		{
			get{ return currentdatabase;}
		}

		/// <summary>
		/// Template Settings
		/// </summary>
		[Category("Configuration Settings"),
			Description("Gets or sets the template settings."),
			TypeConverter(typeof(TemplatesConverter))]
		public BaseTemplate CurrentTemplate
		{
			get{ return currenttemplate;}
		}

		/// <summary>
		/// Event that triggers when an error is triggered
		/// </summary>
		public event ProjectErrorEventHandler OnError;
		/// <summary>
		/// Event that triggers on status changes
		/// </summary>
		public event ProjectStatusEventHandler OnStatusChanged;
		/// <summary>
		/// Default constructor
		/// </summary>
		public Project()
		{
		}

		/// <summary>
		/// Open project
		/// </summary>
		/// <param name="fileName">Project Filename</param>
		public Project(string fileName)
		{
			//open project from file
			OpenProject(fileName);
		}
		/// <summary>
		/// Basic project constructor
		/// </summary>
		/// <param name="databaseType">Database type</param>
		/// <param name="templateType">Template Type</param>
		public Project(string databaseType, string templateType)
		{
			SetPrincipalProperties(databaseType, templateType);
		}

		/// <summary>
		/// Set database and template types
		/// </summary>
		/// <param name="databaseType">Type of database</param>
		/// <param name="templateType">Template to use</param>
		public void SetPrincipalProperties(string databaseType, string templateType)
		{
			// An unrecognised name leaves the matching field unchanged, which is null when the
			// project is new. No error is raised here. Later calls such as Save or
			// CreateDocumentation throw on the null field.
			switch (databaseType)
			{
				case "Oracle":
					this.currentdatabase = new OracleDatabase();
					break;
				case "SqlServer":
					this.currentdatabase = new SqlServerDatabase();
					break;
				case "SqlServer2005":
					this.currentdatabase = new SQLServer2005Database();
					break;
				case "MsAccess":
					this.currentdatabase = new MsAccessDatabase();
					break;
			}
			switch (templateType)
			{
				case "Msdn":
					this.currenttemplate = new MsdnTemplate();
					break;
                case "Compiled Html Files":
                    this.currenttemplate = new ChmTemplate();
                    break;
			}
			// Calling this method again creates new objects. Handlers stay attached to the old
			// ones, and those old objects are no longer used by this project. The names are
			// recorded, so a saved project opens again with the same classes.
			if(this.currentdatabase != null)
			{
				this.currentdatabase.Provider = databaseType;
				this.currentdatabase.OnError += new BaseDatabase.DatabaseErrorEventHandler(ErrorOccured);
			}
			if(this.currenttemplate != null)
			{
				this.currenttemplate.Template = templateType;
				this.currenttemplate.OnStatusChange += new BaseTemplate.DBDocumenterStatusEventHandler(StatusChanged);
			}
		}

		public void OpenProject(string fileName)
		{
			if(File.Exists(fileName))
			{
				//new dataset
				DataSet ds = new DataSet();
				// Using the invariant culture keeps the way values are read and written the same
				// on every machine, so Save and OpenProject stay compatible with each other.
				ds.Locale = CultureInfo.InvariantCulture;
				//read data from file
				ds.ReadXml(fileName);
			
				// Only a file with both a DatabaseSettings and a TemplateSettings table is
				// accepted. A file with only one of them raises the format error and leaves the
				// project with no database and no template.
				if(ds != null && ds.Tables.Count != 0 && ds.Tables.Contains("DatabaseSettings") && ds.Tables.Contains("TemplateSettings"))
				{
					//Check information
					if(ds.Tables["DatabaseSettings"].Columns.Count != 0)
					{
						// The provider and template names are always read from the first row of
						// each table. If a settings table has columns but no rows, Rows[0] throws,
						// and nothing inside this method catches it.
						if(ds.Tables["DatabaseSettings"].Columns.Contains("Provider") && ds.Tables["TemplateSettings"].Columns.Contains("Template"))
						{
							//set initial properties
							this.SetPrincipalProperties(ds.Tables["DatabaseSettings"].Rows[0]["Provider"].ToString(), ds.Tables["TemplateSettings"].Rows[0]["Template"].ToString());
							//set database configuration properties
							if(ds.Tables["DatabaseSettings"].Columns.Count != 0)
							{
								// If the provider name was not recognised, currentdatabase is
								// still null. SetValue then fails for each matched property, and
								// each failure is reported through OnError.
								for(int i=0; i<ds.Tables["DatabaseSettings"].Columns.Count; i++)
								{
									// Each column name is matched to a public property on
									// BaseDatabase. Columns with no matching property, read-only
									// properties and those that no text sets (SeeAlso, which Save
									// writes as its type name) are skipped without any error, so
									// unknown keys in the file are ignored.
									PropertyInfo pinfo = typeof(BaseDatabase).GetProperty(ds.Tables["DatabaseSettings"].Columns[i].ColumnName);
									if(pinfo != null)
									{
										if(pinfo.CanWrite && (pinfo.PropertyType == typeof(System.String) || pinfo.PropertyType == typeof(System.Boolean)))
										{
											try
											{
												//convert string to boolean
												if(pinfo.PropertyType == typeof(System.Boolean))
													pinfo.SetValue(this.currentdatabase, Convert.ToBoolean(ds.Tables["DatabaseSettings"].Rows[0][ds.Tables["DatabaseSettings"].Columns[i].ColumnName].ToString()), null);
												else
													pinfo.SetValue(this.currentdatabase, ds.Tables["DatabaseSettings"].Rows[0][ds.Tables["DatabaseSettings"].Columns[i].ColumnName], null);
											}
											catch(Exception exc)
											{
												this.SetError(exc.Message);
											}
										}
									}
								}
							}
							//set template configuration properties
							if(ds.Tables["TemplateSettings"].Columns.Count != 0)
							{
								for(int i=0; i<ds.Tables["TemplateSettings"].Columns.Count; i++)
								{
									// Template property failures are reported through OnError,
									// as database property failures are.
									PropertyInfo pinfo = typeof(BaseTemplate).GetProperty(ds.Tables["TemplateSettings"].Columns[i].ColumnName);
									if(pinfo != null)
									{
										if(pinfo.CanWrite)
										{
											try
											{
												//convert string to boolean
												if(pinfo.PropertyType == typeof(System.Boolean))
													pinfo.SetValue(this.currenttemplate, Convert.ToBoolean(ds.Tables["TemplateSettings"].Rows[0][ds.Tables["TemplateSettings"].Columns[i].ColumnName].ToString()), null);
												else
													pinfo.SetValue(this.currenttemplate, ds.Tables["TemplateSettings"].Rows[0][ds.Tables["TemplateSettings"].Columns[i].ColumnName], null);
											}
											catch(Exception exc)
											{
												this.SetError(exc.Message);
											}
										}
									}
								}
							}
						}
						else
							SetError("Incorrupt configuration file.");
					}
				}
				else
					SetError("Wrong format of the Configuration file.");
			}
			else
				SetError("Filename " + fileName + " doesn't exist.");
		}

		/// <summary>
		/// Raise error
		/// </summary>
		private void ErrorOccured(object sender, DBDocumenterErrorEventArgs e)
		{
			// Messages that are null are dropped, so subscribers only ever receive non-null error
			// and status text.
			if(e != null)
			{
				if(e.Message != null)
					SetError(e.Message);
			}
		}
		/// <summary>
		/// Changed status triggers here
		/// </summary>
		private void StatusChanged(object sender, DBDocumentorStatusEventArgs e)
		{
			if(e != null)
			{
				if(e.Message != null)
					this.SetStatus(e.Message);
			}

		}
		/// <summary>
		/// set error event
		/// </summary>
		private void SetError(string message)
		{
			// SetError and SetStatus do nothing when no handler is attached, so errors raised
			// during the file-loading constructor are never seen, because no subscriber can exist
			// yet; a caller that wants them attaches its handlers and then calls OpenProject.
			if(this.OnError != null)
				OnError(this, new DBDocumenterErrorEventArgs(message));
		}

		/// <summary>
		/// set changed status
		/// </summary>
		private void SetStatus(string message)
		{
			if(this.OnStatusChanged != null)
				OnStatusChanged(this, new DBDocumentorStatusEventArgs(message));
		}

		/// <summary>
		/// create the documentation
		/// </summary>
		public void CreateDocumentation()
		{
			// There is no null check here. Call this only after a recognised template and database
			// have been set.
			this.currenttemplate.Create(this.currentdatabase);
		}

		/// <summary>
		/// test the database connection
		/// </summary>
		public bool TestDatabase()
		{
			if(this.currentdatabase != null)
			{
				return currentdatabase.TestDatabase();
			}
			else
			{
				SetError("No database information available.");
				return false;
			}
		}

		/// <summary>
		/// save project
		/// </summary>
		public bool Save(string fileName)
		{
			bool bIsSaved = false;
			DataSet ds;
			if(fileName == null)
			{
				bIsSaved = false;
				SetError("No filename supplied.");
			}
			else
			{
				//create new dataset 
				ds = new DataSet("ProjectInfo");
				ds.Locale = CultureInfo.InvariantCulture;
				//add tables from databse and template
				ds.Tables.Add(this.currentdatabase.GetConfigurationDataTable().Copy());
				ds.Tables.Add(this.currenttemplate.GetConfigurationDataTable().Copy());
				//save to given filename
				ds.WriteXml(fileName);
				bIsSaved	= true;
			}
			return bIsSaved;
		}
	}
}
