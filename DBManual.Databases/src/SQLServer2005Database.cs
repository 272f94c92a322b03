/*
 * Reads schema metadata from a SQL Server database through the INFORMATION_SCHEMA views and the
 * MS_Description extended property, returning counts, name lists, column details, source text and
 * table links in the shapes the BaseDatabase overrides expect. Most lookups take a "schema.name"
 * string, split it on the dot, and pass the first two parts as the @schemaName and @objectName
 * parameters. Every query runs through SqlHelper against ConnectionString. GetFields runs a
 * two-statement batch, copies column descriptions from the second result table into the first,
 * then hands the set to GetKeys to mark key columns. GetRelationships appends each linked table to
 * the shared SeeAlso collection, and several overrides return null or an empty string without
 * querying.
 */
using System;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace DBManual.Databases
{
	public class SQLServer2005Database : BaseDatabase
	{
		#region Constructor
        /// <summary>
        /// Sets the OLE DB provider name used for this database kind and marks it as having no
        /// packages.
        /// </summary>
        public SQLServer2005Database()
        {
            OleDBProviderName = "SQLNCLI";
            HasPackages = false;
        }
		#endregion

        /// <summary>
        /// "U" and "V" count base tables and views in InitialCatalog, while "P" and "TF" count
        /// procedures and functions from ROUTINES. Any other non-empty code keeps the unfiltered
        /// query, so every row of TABLES is counted. A null or empty type returns 0 without a
        /// query.
        /// </summary>
        public override int GetNumberOfObjects(string type)
        {
            if ((type != null) && (type.Length != 0))
            {
                string strSQL = "SELECT COUNT(*) as hCount FROM " + this.InitialCatalog + ".Information_Schema.TABLES";
                switch (type)
                {
                    case "U":
                        strSQL = strSQL + " where TABLE_TYPE='BASE TABLE'";
                        break;
                    case "V":
                        strSQL = strSQL + " where TABLE_TYPE='VIEW'";
                        break;
                    case "P":
                        // The routine queries replace strSQL instead of appending to it, so they
                        // run against the connection's current database rather than the
                        // InitialCatalog prefix.
                        strSQL = "SELECT count(*) FROM Information_Schema.ROUTINES WHERE Routine_type='PROCEDURE'";
                        break;
                    case "TF":
                        strSQL = "SELECT count(*) FROM Information_Schema.ROUTINES WHERE Routine_type='FUNCTION'";
                        break;
                }
                return (int)SqlHelper.ExecuteScalar(ConnectionString, CommandType.Text, strSQL);
            }
            return 0;
        }

		/// <summary>
		/// Returns view-to-table usage rows where the named object is either the used table or the
		/// using view. The object types are fixed to 'V' and 'U' and owner is empty, giving the
		/// same column names as the sysdepends-based lookup.
		/// </summary>
		public override DataSet GetDependsOnObject(string objectName)
		{
            // "dbo.Orders" splits into ["dbo", "Orders"]; only the first two parts are used as
            // parameters.
            string[] nameParts = objectName.Split('.');			
            string strSQL = "select (VIEW_Schema + '.' + View_Name) as dependsOn, 'V' as ObjectType , (TABLE_Schema + '.' + TABLE_Name) as depends ,'U' as ObjectType2, '' as owner";

            strSQL += " FROM information_schema.VIEW_TABLE_USAGE ";
            // The schema filter applies only to the table side, so a view in another schema that
            // uses the table still matches.
            strSQL += " WHERE TABLE_Schema=@schemaName";
            strSQL += " AND (TABLE_Name=@objectName or VIEW_Name=@objectName)";

            return SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL,
                NewParameter("@schemaName", nameParts[0]),
                NewParameter("@objectName", nameParts[1]));
		}

		/// <summary>
		/// Names come back as "schema.name" in a single OBJECT_Name column, sorted by that combined
		/// string. An unrecognised non-empty code lists every TABLES row unsorted, and a null or
		/// empty type returns null.
		/// </summary>
		public override DataSet GetDatabaseObjects(string type)
		{
            if ((type != null) && (type.Length != 0))
            {
                string strSQL = "select (TABLE_Schema + '.' + TABLE_Name) as OBJECT_Name from Information_Schema.Tables";
                switch (type)
                {
                    case "U":
                        strSQL += " WHERE TABLE_TYPE='BASE TABLE' ORDER BY (TABLE_Schema + '.' + TABLE_Name)";
                        break;
                    case "V":
                        strSQL += " WHERE TABLE_TYPE='VIEW' ORDER BY (TABLE_Schema + '.' + TABLE_Name)";
                        break;
                    case "P":
                        strSQL = "select (SPECIFIC_Schema + '.' + SPECIFIC_Name) as OBJECT_Name from Information_Schema.ROUTINES";
                        strSQL += " where routine_type='PROCEDURE' ORDER BY SPECIFIC_Schema + '.' + SPECIFIC_Name";
                        break;
                    case "TF":
                        strSQL = "select (SPECIFIC_Schema + '.' + SPECIFIC_Name) as OBJECT_Name from Information_Schema.ROUTINES";
                        strSQL += " where routine_type='FUNCTION' ORDER BY SPECIFIC_Schema + '.' + SPECIFIC_Name";
                        break;
                }
                return SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL);
            }
            return null;
        }

		/// <summary>
		/// Reads the MS_Description property at the SCHEMA/table level and returns the value of the
		/// first row, or "" when the object has no description.
		/// </summary>
		public override string GetDescription(string objectName)
		{
            string[] nameParts = objectName.Split('.');
            if (nameParts.Length != 0)
            {
                string strSQL = "SELECT  * FROM  ::fn_listextendedproperty('MS_Description', 'SCHEMA'," +
                   "@schemaName," +
                   "'table', " +
                   "@objectName" +
                   ", null, null)";

                DataTable dtValue = SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL,
                    NewParameter("@schemaName", nameParts[0]),
                    NewParameter("@objectName", nameParts[1])).Tables[0];
                // fn_listextendedproperty returns the property text in a column named "value".
                if ((dtValue != null) && (dtValue.Rows.Count != 0) && (dtValue.Columns.Contains("value")))
                {
                    return dtValue.Rows[0]["value"].ToString();
                }
                return "";
            }
            return "";
        }

		/// <summary>
		/// For "P" and "TF" the first result lists routine parameters; for any other type it lists
		/// table or view columns in ordinal order. Both branches batch a second SELECT for
		/// column-level descriptions, and a null name returns null.
		/// </summary>
		public override DataSet GetFields(string objectName, string objectType)
		{
			if (objectName != null)
			{
                string[] nameParts = objectName.Split('.');
				string strSQL;				
				if (objectType == "P" || objectType == "TF")
				{
					strSQL = "SELECT (a.SPECIFIC_Schema + '.' + a.SPECIFIC_Name) as OBJECT_Name, PARAMETER_Name as OBJECT_Detail_ColumnName, b.DATA_TYPE as OBJECT_FieldType,";
					// Constant values fill the key, out-parameter and offset columns, because
					// parameters have no key status here.
					strSQL += " ISNULL(b.CHARACTER_MAXIMUM_LENGTH,'') as OBJECT_FieldLenght, '0' as OBJECT_FieldIsKey, 0 as isOutParam, 0 as offset";
					strSQL += " FROM information_schema.routines a";
					strSQL += " LEFT JOIN information_schema.parameters b on (a.SPECIFIC_Schema = b.SPECIFIC_Schema and a.SPECIFIC_Name = b.SPECIFIC_Name)";
					// The routine type comes from a fixed choice between two literals, not from
					// caller text.
					strSQL += " WHERE ROUTINE_TYPE='" + ((objectType == "P") ? "PROCEDURE" : "FUNCTION") + "'";
					strSQL += " AND a.SPECIFIC_Schema=@schemaName";
					strSQL += " AND a.SPECIFIC_Name=@objectName";
                    // The LEFT JOIN gives a routine with no parameters one row with a null
                    // parameter name; this filter drops it, leaving the first table empty.
                    strSQL += " AND not PARAMETER_Name is null";
					// The description lookup uses the 'table' level type for routines as well.
					strSQL += " ; SELECT objname, value as Column_Description FROM ::fn_listextendedproperty('MS_Description', 'SCHEMA'," +
						"@schemaName," +
						"'table'," +
						"@objectName" +
						",'COLUMN', null)";
				}
				else
				{
					strSQL = "select (TABLE_Schema + '.' + TABLE_Name) as OBJECT_Name , COLUMN_Name as OBJECT_DETAIL_ColumnName, DATA_Type as OBJECT_FieldType,";
					// nullable is 0 when IS_NULLABLE is 'NO' and 1 otherwise.
					strSQL += " ISNULL(CHARACTER_MAXIMUM_LENGTH,'') as OBJECT_FieldLenght, '0' as OBJECT_FieldIsKey, case is_nullable when 'NO' then 0 else 1 end as nullable";
					strSQL += " from information_schema.columns";
					strSQL += " WHERE TABLE_Schema=@schemaName";
					strSQL += " AND TABLE_Name=@objectName";
					strSQL += " ORDER BY ORDINAL_Position ;";

					strSQL += "SELECT objname, value as Column_Description FROM ::fn_listextendedproperty('MS_Description', 'SCHEMA'," +
						"@schemaName," +
						"'table'," +
						"@objectName" +
						",'COLUMN', null)";
				}

                DataSet result = SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL,
                    NewParameter("@schemaName", nameParts[0]),
                    NewParameter("@objectName", nameParts[1]));
                // Invariant locale makes the Select filter comparisons below independent of the
                // current culture.
                result.Locale = CultureInfo.InvariantCulture;
                // Descriptions and keys are merged only when the first table has rows; otherwise
                // the set is returned as loaded.
                if ((result != null) && (result.Tables.Count != 0) && (result.Tables[0].Rows.Count != 0))
                {
                    // The added column starts null in every row, and only columns that have a
                    // description receive a value.
                    result.Tables[0].Columns.Add("OBJECT_FieldDescription", typeof(string));
                    for (int i = 0; i < result.Tables[1].Rows.Count; i++)
                    {
                        // Single quotes in the column name are doubled so it stays one filter
                        // literal. A description whose column is not in table 0 is passed over.
                        DataRow[] rows = result.Tables[0].Select("OBJECT_DETAIL_ColumnName ='" + result.Tables[1].Rows[i]["objName"].ToString().Replace("'", "''") + "'");
                        if (rows != null && rows.Length > 0)
                            rows[0]["OBJECT_FieldDescription"] = result.Tables[1].Rows[i]["Column_Description"].ToString();
                    }

                    // GetKeys marks key columns and accepts all pending changes before the set is
                    // returned.
                    result = GetKeys(result, nameParts[0], nameParts[1]);
                }

                return result;
            }

            return null;
        }

		/// <summary>
		/// Trigger, index and package lookups are not supported for this database kind and return
		/// null without querying.
		/// </summary>
		public override DataSet GetTrigger(string objectName)
		{
			return null;
        }

		public override DataSet GetTriggers(string objectName)
		{
			return null;
        }

		/// <summary>
		/// Returns definition text rather than a comment: ROUTINE_DEFINITION for "P" and "TF",
		/// otherwise VIEW_DEFINITION. Any other type is looked up as a view, so a base table yields
		/// "".
		/// </summary>
		public override string GetComment(string objectName, string objectType)
		{
            string[] nameParts = objectName.Split('.');
			string strSQL;
			if (objectType == "P" || objectType == "TF")
			{
				strSQL = "SELECT ROUTINE_Definition AS SourceCode FROM information_schema.routines WHERE ROUTINE_TYPE='" + ((objectType == "P") ? "PROCEDURE" : "FUNCTION") + "' AND SPECIFIC_Schema=@schemaName AND SPECIFIC_Name=@objectName";
			}else
			{
				strSQL = "select VIEW_Definition AS SourceCode from information_schema.VIEWS WHERE TABLE_Schema=@schemaName AND TABLE_Name=@objectName";
			}
            
			DataTable dtResult = SqlHelper.ExecuteDataset(this.ConnectionString, CommandType.Text, strSQL,
                NewParameter("@schemaName", nameParts[0]),
                NewParameter("@objectName", nameParts[1])).Tables[0];
            if ((dtResult != null) && (dtResult.Rows.Count != 0))
            {
                // The source is returned as it is: the template encodes it and turns its line
                // breaks into <br> for display in a page.
                return dtResult.Rows[0]["SourceCode"].ToString();
            }
            return "";
		}

		public override DataSet GetIndexes(string objectName)
		{
			return null;
		}

		/// <summary>
		/// REFERENTIAL_CONSTRAINTS is joined to CONSTRAINT_COLUMN_USAGE twice. UC gives the columns
		/// of the referenced unique key (master side), and FKC gives the foreign key's columns
		/// (detail side).
		/// </summary>
		public override DataSet GetRelationships(string objectName)
		{
            string[] nameParts = objectName.Split('.');
			string strSQL = "select (UC.Table_Schema + '.' + UC.TABLE_Name) as MasterTable, UC.COLUMN_Name as MasterColumn, (FKC.Table_Schema + '.' + FKC.Table_Name) as DetailTable ,  FKC.Column_Name as DetailColumn ";

			strSQL += " from information_schema.REFERENTIAL_CONSTRAINTS RC";
			strSQL += " INNER JOIN information_schema.CONSTRAINT_COLUMN_USAGE UC ";
			strSQL += " ON UC.CONSTRAINT_Name = RC.UNiQUE_Constraint_Name";
			strSQL += " INNER JOIN information_schema.CONSTRAINT_COLUMN_USAGE FKC ";
			strSQL +=" ON FKC.CONSTRAINT_Name = RC.Constraint_Name";
			// A row matches when the schema appears on either constraint and the table name is on
			// either side.
			strSQL += " WHERE (RC.CONSTRAINT_Schema=@schemaName OR RC.UNIQUE_CONSTRAINT_Schema=@schemaName)";
			strSQL += " AND (UC.TABLE_Name=@objectName OR FKC.TABLE_Name=@objectName)";

            DataSet result = SqlHelper.ExecuteDataset(this.ConnectionString, CommandType.Text, strSQL,
                NewParameter("@schemaName", nameParts[0]),
                NewParameter("@objectName", nameParts[1]));
            if ((result != null) && (result.Tables.Count != 0) && (result.Tables[0].Rows.Count != 0))
            {
                result.Locale = CultureInfo.InvariantCulture;
                result.Tables[0].Columns.Add("LinkTable");
                for (int i = 0; i < result.Tables[0].Rows.Count; i++)
                {
                    // LinkTable holds the table at the other end of the link. For "dbo.Orders", a
                    // MasterTable of "DBO.ORDERS" matches case-insensitively, so LinkTable takes
                    // DetailTable; otherwise it takes the master. One SeeAlso entry is added per
                    // row.
                    if (string.Compare(result.Tables[0].Rows[i]["MasterTable"].ToString(), objectName, true) == 0)
                        result.Tables[0].Rows[i]["LinkTable"] = result.Tables[0].Rows[i]["DetailTable"];
                    else
                        result.Tables[0].Rows[i]["LinkTable"] = result.Tables[0].Rows[i]["MasterTable"];
                    this.SeeAlso.Add(result.Tables[0].Rows[i]["LinkTable"].ToString());
                }
            }

            return result;
        }

		public override DataSet GetPackagesObjects(string objectName)
		{
			return null;
        }

		public override string GetSourceCode(string groupName, string objectName)
		{
			return "";
		}
		#region Private Methods
        /// <summary>
        /// Loads every key column of the table with its constraint type, finds the first matching
        /// row in ds.Tables[0], and sets OBJECT_FieldIsKey to "1" for PRIMARY KEY, "FK" for FOREIGN
        /// KEY and "" for other types such as UNIQUE. A column in several constraints keeps the
        /// value from the last row read. ds must already have a table 0.
        /// </summary>
        public DataSet GetKeys(DataSet ds, string schemaName, string tableName)
		{
            if (!ds.Tables[0].Columns.Contains("OBJECT_FieldIsKey")) ds.Tables[0].Columns.Add("OBJECT_FieldIsKey");

            // The join is on the constraint's schema and name, so a same-named constraint in another
            // schema adds no rows.
            string strSQL = "select COLUMN_Name as ColumnName, CONSTRAINT_TYPE from information_schema.key_column_usage a INNER JOIN information_schema.TABLE_CONSTRAINTS b ON a.CONSTRAINT_Schema = b.CONSTRAINT_Schema AND a.CONSTRAINT_Name = b.CONSTRAINT_Name where a.constraint_schema=@schemaName AND a.TABLE_Name=@tableName";

            DataTable dtValue = SqlHelper.ExecuteDataset(this.ConnectionString, CommandType.Text, strSQL,
                NewParameter("@schemaName", schemaName),
                NewParameter("@tableName", tableName)).Tables[0];

			if ((dtValue != null) && (dtValue.Rows.Count !=0))
			{
				for (int i=0;i<dtValue.Rows.Count;i++)
				{
					// Single quotes are doubled so the column name stays one filter literal.
					DataRow[] rows = ds.Tables[0].Select("OBJECT_DETAIL_ColumnName ='" + dtValue.Rows[i]["ColumnName"].ToString().Replace("'", "''") + "'");
					if (rows!=null && rows.Length>0)
					{
						rows[0]["OBJECT_FieldIsKey"] = "FK";
						switch (dtValue.Rows[i]["CONSTRAINT_TYPE"].ToString())
						{
							case "PRIMARY KEY":
								rows[0]["OBJECT_FieldIsKey"] = "1";
								break;
							case "FOREIGN KEY":
								rows[0]["OBJECT_FieldIsKey"] = "FK";
								break;
							default:
								rows[0]["OBJECT_FieldIsKey"] = "";
								break;
						}
					}
				}
			}
            if (dtValue != null) dtValue.Dispose();

            // AcceptChanges leaves the added column and edited rows with no pending changes.
            ds.AcceptChanges();
            return ds;
        }

        /// <summary>
        /// A null value becomes an empty string so the parameter always carries a string.
        /// </summary>
        private static SqlParameter NewParameter(string name, string value)
        {
            return new SqlParameter(name, value ?? string.Empty);
        }
		#endregion
	}
}
