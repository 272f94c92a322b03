/*
 * Provides the shared settings and helpers for templates that turn a database into documentation
 * files. Text settings are trimmed and never null, the output directory always ends in a
 * separator, and every section flag starts enabled. A subclass implements Create to document a
 * database and CopyDefaultFiles to place fixed files. It can call CheckPath to make the output
 * directory and CopyTemplateFile to copy files from the template directory under StartupPath.
 * Progress goes to listeners through SetStatus and the OnStatusChange event, and
 * GetConfigurationDataTable gives the current settings as a one-row table.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
using DBManual.Base;
using DBManual.Databases;
using BaseDatabase = DBManual.Databases.BaseDatabase;

namespace DBManual.Templates
{
	public abstract class BaseTemplate
	{
		/// <summary>
		/// These five text settings start as empty strings, and their setters turn null into empty
		/// and trim the rest, so their getters never return null; for example, "  Docs  " is stored
		/// as "Docs".
		/// </summary>
		private string _copyRightHref = "";
		private string _copyRightText = "";
		private string _feedbackEmailAddress = "";
		private string _outputDirectory = "";
		private string _title = "";
		/// <summary>
		/// StartupPath and Template also start empty, but their setters store the value exactly as
		/// given, so null or surrounding spaces can end up here.
		/// </summary>
		private string _startupPath = "";
		private string _template = "";
		private bool _showTables;
		private bool _showViews;
		private bool _showStoredProcedures;
		private bool _showPackages;
		private bool _showFunctions;
		private bool _isEvaluationVersion;
		/// <summary>
		/// No initializer, so ChmPath stays null until a caller sets it.
		/// </summary>
		private string _chmPath;

		public delegate void DBDocumenterStatusEventHandler(object sender, DBDocumentorStatusEventArgs e);
		/// <summary>
		/// Raised only through SetStatus; ChmTemplate subscribes to the event of the template it
		/// runs inside itself so that those messages reach its own listeners.
		/// </summary>
		public event DBDocumenterStatusEventHandler OnStatusChange; 

		/// <summary>
		/// Every content section is on by default, so callers only need to switch off the ones they
		/// do not want.
		/// </summary>
		protected BaseTemplate()
		{
			this.ShowTables = true;
			this.ShowViews = true;
			this.ShowStoredProcedures = true;
			this.ShowPackages = true;
			this.ShowFunctions = true;
		}
		
		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Description("Gets or sets the Url to the copyright notice.")]
		public string CopyrightHref
		{
			get {return _copyRightHref;}
			set {_copyRightHref=value==null?"":value.Trim();}
		}

		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Description("Gets or sets the copyright notice that will be added to the documentation docs.")]
		public string CopyrightText
		{
			get {return _copyRightText;}
			set {_copyRightText=value==null?"":value.Trim();}
		}

		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Description("Gets or sets the Feedbackaddress, when supplied a link to the address will be added at the bottom of each page.")]
		public string FeedbackEmailAddress
		{
			get {return _feedbackEmailAddress;}
			set {_feedbackEmailAddress=value==null?"":value.Trim();}
		}

		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Description("Gets or sets the directory in which the documentation files will be generated.")]
		public string OutputDirectory
		{
			// Always ends in the platform's separator (backslashes are turned into it where it is
			// another), so callers can append a file name directly. An empty setting yields the
			// separator alone, which is the root of the current drive.
			get {string directory=_outputDirectory.Replace('\\', Path.DirectorySeparatorChar); return directory + (directory.EndsWith(Path.DirectorySeparatorChar.ToString()) ? "" : Path.DirectorySeparatorChar.ToString());}
			set {_outputDirectory=value==null?"":value.Trim();}
					   
		}

		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Description("Gets or sets the title documenation, when supplied the title will be added at the top of each page.")]
		public string Title
		{
			get {return _title;}
			set {_title=value==null?"":value.Trim();}
		}

		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Description("Gets or sets if the Tables Documentation must be created.")]
		public bool ShowTables
		{
			get {return _showTables;}
			set {_showTables=value;}
		}

		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Description("Gets or sets if the Views Documentation must be created.")]
		public bool ShowViews
		{
			get {return _showViews;}
			set {_showViews=value;}
		}

		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Description("Gets or sets if the Functions Documentation must be created.")]
		public bool ShowFunctions
		{
			get {return _showFunctions;}
			set {_showFunctions=value;}
		}

		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Description("Gets or sets if the Stored procedures Documentation must be created.")]
		public bool ShowStoredProcedures
		{
			get {return _showStoredProcedures;}
			set {_showStoredProcedures=value;}
		}

		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Description("Gets or sets if the Packages Documentation must be created.")]
		public bool ShowPackages
		{
			get {return _showPackages;}
			set {_showPackages=value;}
		}

		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Gets or sets the startuppath of the application.")]
		public string StartupPath
		{
			get {return _startupPath;}
			set {_startupPath=value;}
		}
		
		[System.ComponentModel.Category("Documentation Settings")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Gets or sets the template.")]
		public string Template
		{
			get {return _template;}
			set {_template=value;}
		}

		[System.ComponentModel.Browsable(false)]
        public bool isEvaluationVersion
		{
			get {return _isEvaluationVersion;}
			set {_isEvaluationVersion=value;}
		}

		[System.ComponentModel.Browsable(false)]
		public string ChmPath
		{
			get {return _chmPath;}
			set {_chmPath=value;}
		}

		protected abstract void CopyDefaultFiles();

		public abstract void Create(BaseDatabase currentDatabase);

		public void SetStatus(string messageStatus)
		{
			// Does nothing when no handler is attached, so templates can report progress whether
			// or not anyone listens.
			if(OnStatusChange!=null)OnStatusChange(this,new DBDocumentorStatusEventArgs(messageStatus));
		}

		protected void CopyTemplateFile(string sourceFile, string destinationFile)
		{
			// Null or empty names on either side make the call a silent no-op.
			if(sourceFile!=null && destinationFile!=null && sourceFile.Length>0 && destinationFile.Length>0)
			{
				// The source path is plain concatenation, so StartupPath must end in a separator
				// or the DirectoryTemplate app setting must begin with one; a missing setting adds
				// nothing to the path. A source file that does not exist is skipped without error.
				if(System.IO.File.Exists(this.StartupPath + System.Configuration.ConfigurationSettings.AppSettings["DirectoryTemplate"] + sourceFile))
				{
					// Overwrites an existing destination file; the output directory must already
					// exist for the copy to succeed, so CheckPath has to run first.
					System.IO.File.Copy(this.StartupPath + System.Configuration.ConfigurationSettings.AppSettings["DirectoryTemplate"] + sourceFile, this.OutputDirectory + destinationFile , true);  
				}
			}
		}

		/// <summary>
		/// Returns a one-row table named TemplateSettings with one column per public property of
		/// BaseTemplate, holding this instance's values. The type is fixed to BaseTemplate rather
		/// than taken from GetType(), so properties a subclass adds do not appear.
		/// </summary>
		public DataTable GetConfigurationDataTable()
		{
			DataTable configTable = new DataTable("TemplateSettings");
			// Columns added by name alone are string columns, so each value is stored as text (a
			// bool becomes True or False). The invariant locale keeps comparisons on this table
			// the same on every machine.
			configTable.Locale = System.Globalization.CultureInfo.InvariantCulture;
			DataRow configRow;

			PropertyInfo[] objPropertyInfo=typeof(BaseTemplate).GetProperties();
			if(objPropertyInfo!=null && objPropertyInfo.Length>0)
			{
				foreach (PropertyInfo oPropertyInfo in objPropertyInfo)
				{
					configTable.Columns.Add(oPropertyInfo.Name);
				}

				configRow = configTable.NewRow();
				foreach (PropertyInfo oPropertyInfo in objPropertyInfo)
				{
					// Values are read through the getters, so OutputDirectory appears with its
					// trailing separator already added.
					configRow[oPropertyInfo.Name] = oPropertyInfo.GetValue(this,null) ;
				}
				configTable.Rows.Add(configRow);
			}
			return configTable;
		}

		#region CheckPath
		/// <summary>
		/// Creates the output directory, including any missing parent folders. A directory that
		/// already exists is left unchanged.
		/// </summary>
		public void CheckPath()
		{
			if(!Directory.Exists(this.OutputDirectory))
			{
				Directory.CreateDirectory(this.OutputDirectory);
			}
		}
		#endregion
	}
}
