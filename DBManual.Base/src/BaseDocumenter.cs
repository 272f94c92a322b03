/*
 * Holds the settings for generating a database manual and reports progress through two events. The
 * settings can be loaded from an XML file, and SaveDBConfigurationSettings writes them back to
 * one. Each constructor first applies the defaults from Reset. The file constructor then
 * overwrites each setting whose name matches a column of the "dbSettings" table. The string
 * settings are trimmed and store "" instead of null. SetStatus and Setinfo pass a message string
 * to subscribers wrapped in DBDocGeneralEventArgs, and the constructor and the save method both
 * report their outcome through Setinfo.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.ComponentModel;
using System.Reflection;


namespace DBManual.Base
{
    /// <summary>
    /// Base for documenters. The settings and the two event-raising helpers are shared here.
    /// </summary>
    public abstract class BaseDocumenter
    {

        /// <summary>
        /// Both delegates have the same signature. Each event is raised only by its own helper:
        /// SetStatus for this one and Setinfo for the other.
        /// </summary>
        public delegate void ChangeStatusDelegate(object sender, DBDocGeneralEventArgs e);

        public delegate void InfoDelegate(object sender, DBDocGeneralEventArgs e);
        public event ChangeStatusDelegate OnStatusChanged;

        public event InfoDelegate OnInfoChange;
        #region Definitions

        private String _copyRightHref;
        [Description("Gets or sets the Url to the copyright notice.")]
        [Category("Documentation Settings")]
        public String CopyrightHref
        {
            get { return _copyRightHref; }
            // A null value is stored as "" so the getter never returns null. Surrounding spaces
            // are removed, so " (c) " is stored as "(c)".
            set { _copyRightHref = (value == null) ? "" : value.Trim(); }
        }

        private String _copyRightText;
        [Description("Gets or sets the copyright notice that will be added to the documentation docs.")]
        [Category("Documentation Settings")]
        public String CopyrightText
        {
            get { return _copyRightText; }
            set { _copyRightText = (value == null) ? "" : value.Trim(); }
        }

        private String _feedbackEmailAddress;
        [Description("Gets or sets the Feedbackaddress, when supplied a link to the address will be added at the bottom of each page.")]
        [Category("Documentation Settings")]
        public String FeedbackEmailAddress
        {
            get { return _feedbackEmailAddress; }
            set { _feedbackEmailAddress = (value == null) ? "" : value.Trim(); }
        }

        private String _outputDirectory;
        [Description("Gets or sets the directory in which the documentation files will be generated.")]
        [Category("Documentation Settings")]
        public String OutputDirectory
        {
            get
            {
                // The result always ends with a backslash, for example "out" gives "out\" and ""
                // gives "\". Both constructors set the field first.
                return _outputDirectory + ((_outputDirectory.EndsWith(@"\")) ? "" : @"\");
            }
            set { _outputDirectory = (value == null) ? "" : value.Trim(); }
        }
        private String _title;
        [Description("Gets or sets the title documenation, when supplied the title will be added at the top of each page.")]
        [Category("Documentation Settings")]
        public String Title
        {
            get { return _title; }
            set { _title = (value == null) ? "" : value.Trim(); }
        }
        private Boolean _showTables;
        [Description("Gets or sets if the Tables Documentation must be created.")]
        [Category("Documentation Settings")]
        public Boolean ShowTables
        {
            get { return _showTables; }
            set { _showTables = value; }
        }

        private Boolean _showViews;
        [Description("Gets or sets if the Views Documentation must be created.")]
        [Category("Documentation Settings")]
        public Boolean ShowViews
        {
            get { return _showViews; }
            set { _showViews = value; }
        }
        private Boolean _showStoredProcedures;
        [Description("Gets or sets if the Stored procedures Documentation must be created.")]
        [Category("Documentation Settings")]
        public Boolean ShowStoredProcedures
        {
            get { return _showStoredProcedures; }
            set { _showStoredProcedures = value; }
        }

        /// <summary>
        /// Unlike the text settings, this one is stored exactly as given, without trimming or null
        /// replacement.
        /// </summary>
        private String _startupPath;
        [Description("Gets or sets the startuppath of the application.")]
        [Category("Documentation Settings")]
        public String StartupPath
        {
            get
            {
                return _startupPath;
            }
            set { _startupPath = value; }
        }
        /// <summary>
        /// This is a public property, so SaveDBConfigurationSettings writes it as a column along
        /// with the plain settings.
        /// </summary>
        private BaseDatabase _currentdatabase;
        public BaseDatabase Currentdatabase
        {
            get { return _currentdatabase; }
            set { _currentdatabase = value; }
        }       
        #endregion

        #region Constructors
        /// <summary>
        /// Puts every setting into a known state before any file values are applied.
        /// </summary>
        public BaseDocumenter()
        {
            Reset();
        }

        /// <summary>
        /// Starts from the defaults of Reset, so any property the file does not supply, or all of
        /// them when the file is missing, keeps its default.
        /// </summary>
        public BaseDocumenter(string fileName) : this()
        {
            if (File.Exists(fileName))
            {
                DataSet objXmlDS = new DataSet();
                // The invariant culture keeps parsing the same on every machine locale.
                objXmlDS.Locale = System.Globalization.CultureInfo.InvariantCulture;
                objXmlDS.ReadXml(fileName);

                // Only the first row of "dbSettings" is used. Any other tables or rows are
                // ignored.
                if ((objXmlDS != null) && (objXmlDS.Tables.Count != 0) && (objXmlDS.Tables.Contains("dbSettings"))
                     && (objXmlDS.Tables["dbSettings"].Rows.Count != 0))
                {

                    for (int i = 0; i < objXmlDS.Tables["dbSettings"].Columns.Count; i++)
                    {
                        // Columns are matched to public properties of BaseDocumenter by exact
                        // name. A column with no matching writable property is skipped.
                        PropertyInfo objProp = typeof(BaseDocumenter).GetProperty(objXmlDS.Tables["dbSettings"].Columns[i].ColumnName);
                        if (objProp != null && objProp.CanWrite)
                        {
                            try
                            {
                                // Cast value to correct property type
                                if (objProp.PropertyType == typeof(bool))
                                {
                                    // Values read back from the XML arrive as text, so a flag
                                    // saved as "False" must be parsed with Convert.ToBoolean to
                                    // become false.
                                    objProp.SetValue(this, Convert.ToBoolean(objXmlDS.Tables["dbSettings"].Rows[0][objXmlDS.Tables["dbSettings"].Columns[i].ColumnName].ToString()), null);
                                }
                                else
                                {
                                    // Other values are assigned as read. If a value cannot be
                                    // assigned, the empty catch below leaves that property at its
                                    // default and the loop moves on to the next column.
                                    objProp.SetValue(this, objXmlDS.Tables["dbSettings"].Rows[0][objXmlDS.Tables["dbSettings"].Columns[i].ColumnName], null);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                else
                {
                    // Reached when the XML has no "dbSettings" table or that table has no rows.
                    // All settings then stay at their defaults.
                    Setinfo("Wrong format of the Configuration file.");
                }
            }
            else
            {
                Setinfo("Filename " + fileName + " doesn't exist.");
            }
            
        }

        #endregion

        #region Methods

        private void Reset()
        {
            CopyrightHref = "";
            CopyrightText = "";
            FeedbackEmailAddress = "";
            OutputDirectory = @".\documentation\";
            Title = "A DB Manual generated database documentation file.";
            ShowTables = true;
            ShowViews = true;
            ShowStoredProcedures = true;
        }

        /// <summary>
        /// Writes one "dbSettings" table with a single row holding every public property, which can
        /// be reloaded with the file constructor. Returns 0 after writing the file, or 1 if the
        /// type has no public properties.
        /// </summary>
        public int SaveDBConfigurationSettings(string fileName)
        {           
            PropertyInfo[] objProperties = typeof(BaseDocumenter).GetProperties();
            if (objProperties.Length != 0)
            {
                DataSet objXmlDS = new DataSet();
                objXmlDS.Locale = System.Globalization.CultureInfo.InvariantCulture;
                DataTable objTbl = objXmlDS.Tables.Add("dbSettings");
                foreach (PropertyInfo objProp in objProperties)
                {
                    // Columns are added without a type and named after the properties. This naming
                    // lets the loading constructor map them back.
                    objTbl.Columns.Add(objProp.Name);
                }
                DataRow objRow = objTbl.NewRow();
                foreach (PropertyInfo objProp in objProperties)
                {
                    // Each value goes in under its property name, so the column order matches the
                    // order of GetProperties.
                    objRow[objProp.Name] = objProp.GetValue(this, null);
                }
                objTbl.Rows.Add(objRow);
                // WriteXml writes data without a schema, which is why the loading constructor
                // converts booleans from text.
                objXmlDS.WriteXml(fileName);
                objXmlDS.Dispose();
                Setinfo("Configuration settings saved!");
                return 0;
            }
            else
            {
                Setinfo("No configuration settings found!");
                return 1;
            }
        }

        public void Create()
        {
        }
        /// <summary>
        /// Returns false when the folder is missing. Only files directly inside the folder count,
        /// so a folder that holds only subfolders is reported as empty.
        /// </summary>
        public bool IsOutputDirectoryEmpty()
        {
            return (ExistOutputDirectory() && (!(Directory.GetFiles(OutputDirectory).Length > 0)));
        }
        public bool ExistOutputDirectory()
        {
            // Uses the getter's form with the trailing backslash, for example ".\documentation\".
            return Directory.Exists(OutputDirectory);
        }

        

        public void SetStatus(string statusDescription)
        {
            // With no subscribers the message is dropped and nothing is raised.
            if (OnStatusChanged != null)
            {
                DBDocGeneralEventArgs eventArgument = new DBDocGeneralEventArgs();
                eventArgument.Message = statusDescription;
                OnStatusChanged(this, eventArgument);
            }
        }

        public void Setinfo(string message)
        {
            // Same null check as SetStatus. With no subscriber, the info message is simply lost.
            if (OnInfoChange != null)
            {
                DBDocGeneralEventArgs eventArgument = new DBDocGeneralEventArgs();
                eventArgument.Message = message;
                OnInfoChange(this, eventArgument);
            }
        }

        
        #endregion
    }
    /// <summary>
    /// String constants for the object kinds, "U" for tables, "V" for views and "P" for stored
    /// procedures, as used in SQL Server's object type codes.
    /// </summary>
    public struct DatabaseObjectTypes
    {
        public const string UserTable = "U";
        public const string View = "V";
        public const string StoredProcedure = "P";

        /// <summary>
        /// Both overrides defer to the default value-type behaviour, so they change nothing about
        /// how instances compare or hash.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
