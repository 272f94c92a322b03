/*
 * Reads SQL Server metadata from the legacy system tables (sysobjects, syscolumns, sysproperties,
 * syscomments, sysindexes, sysforeignkeys), matching objects by bare name with no schema. Each
 * query runs through SqlHelper with string parameters built by NewParameter. GetFields loads
 * column rows, then passes the set to GetForeignKeys, which marks foreign-key columns and appends
 * master-table links to their descriptions, and then to GetPrimaryKeys, which sets the primary-key
 * marker. GetRelationships and GetForeignKeys both add linked table names to the shared SeeAlso
 * collection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using Microsoft.ApplicationBlocks.Data;
using Oracle.DataAccess.Client;

namespace DBManual.Databases
{
    public class SqlServerDatabase : BaseDatabase
	{
		#region Constructor
        /// <summary>
        /// Sets the OLE DB provider name used for this database kind and marks it as having no
        /// packages.
        /// </summary>
        public SqlServerDatabase()
		{
            OleDBProviderName = "sqloledb";
            HasPackages = false;
        }
		#endregion

        /// <summary>
        /// The type is used directly as the sysobjects xtype code, so "U" counts user tables. A
        /// null or empty type returns 0 without a query.
        /// </summary>
        public override int GetNumberOfObjects(string type)
        {
            if ((type != null) && (type.Length != 0))
            {
                string strSQL = "SELECT COUNT(name) as hCount FROM sysobjects where xtype=@type";
                return (int)SqlHelper.ExecuteScalar(ConnectionString, CommandType.Text, strSQL, NewParameter("@type", type));
            }
            return 0;
        }

        /// <summary>
        /// Each sysdepends row links a dependent object (id) to the object it uses (depid). Rows
        /// match when the named object is on either side, and DISTINCT collapses repeated pairs.
        /// </summary>
        public override DataSet GetDependsOnObject(string objectName)
        {
            string strSQL = "select distinct sysobjects.name as dependsOn, sysobjects.xtype as ObjectType, b.name as depends, b.xtype as objectType2, '' as owner";
            strSQL += " from sysdepends inner join sysobjects on sysobjects.id = sysdepends.id";
            strSQL += " inner join sysobjects b on b.id = sysdepends.depid";
            strSQL += " where (b.name=@objectName or sysobjects.name=@objectName)";
            strSQL += " AND sysobjects.category=0";

            return SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL, NewParameter("@objectName", objectName));
        }

        /// <summary>
        /// Only procedures ("P") get the Category=0 filter; other codes list every object of that
        /// xtype, sorted by name.
        /// </summary>
        public override DataSet GetDatabaseObjects(string type)
        {
            if ((type != null) && (type.Length != 0))
            {
                string strSQL = "select name as [OBJECT_Name] FROM sysobjects as [DatabaseObjects] where xtype=@type";
                if (type.CompareTo("P") == 0)
                {
                    strSQL += " AND Category=0";
                }
                strSQL += " ORDER BY name";

                return SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL, NewParameter("@type", type));
            }
            return null;
        }

        /// <summary>
        /// smallid=0 selects the object-level property, because column properties use the column's
        /// colorder (see GetFields). The left join returns a row with a null value for an object
        /// without a description, which converts to "".
        /// </summary>
        public override string GetDescription(string objectName)
        {
            string strSQL = "select sysproperties.value as Description ";
            strSQL += "from sysobjects left join sysproperties on (sysobjects.id=sysproperties.id and smallid=0)";
            strSQL += "where sysobjects.name=@objectName";

            DataTable dtValue = SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL, NewParameter("@objectName", objectName)).Tables[0];
            if ((dtValue != null) && (dtValue.Rows.Count != 0))
            {
                return dtValue.Rows[0]["Description"].ToString();
            }
            return "";
        }

        public override DataSet GetFields(string objectName, string objectType)
        {
            string strSQL;
            // nvarchar and nchar lengths are stored in bytes at two per character, so a stored
            // length of 100 is reported as "50". OBJECT_FieldIsKey starts as the column's colstat
            // and is overwritten later for key columns.
            strSQL = "select sysobjects.name as [OBJECT_Name], syscolumns.name as [OBJECT_DETAIL_ColumnName],  systypes.name as [OBJECT_FieldType], [OBJECT_FieldLenght] = (case systypes.name when 'nvarchar' then str(syscolumns.length/2) when 'nchar' then str(syscolumns.length/2) else str(syscolumns.length) end), sysproperties.value  as [OBJECT_FieldDescription], cast(syscolumns.colstat as nchar) as [OBJECT_FieldIsKey], syscolumns.isOutParam, syscolumns.offset, syscolumns.isnullable as nullable ";
            strSQL += " from ((sysobjects inner join syscolumns on sysobjects.ID = syscolumns.ID)";

            strSQL += " inner join systypes on systypes.xtype=syscolumns.xtype)";

            strSQL += " left join sysproperties on (sysproperties.id=syscolumns.id and sysproperties.smallid  = syscolumns.colorder)";
            strSQL += " where sysobjects.name=@objectName";

            // sysname shares its xtype with nvarchar, so without these filters the xtype join
            // would return an nvarchar column once per matching systypes row.
            strSQL += " AND NOT systypes.status = 1";
            strSQL += " AND NOT systypes.name = 'sysname'";
            strSQL += " order by syscolumns.colid";

            DataSet result = SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL, NewParameter("@objectName", objectName));
            result.Locale = CultureInfo.InvariantCulture;
            // Order matters: GetForeignKeys writes "FK" first, and GetPrimaryKeys then writes "1",
            // so a column that is both ends up as "1".
            result = GetForeignKeys(result, objectName);
            result = GetPrimaryKeys(result, objectName);
            return result;
        }

        /// <summary>
        /// Looks up a trigger by its own name, returning one row for each syscomments chunk of its
        /// body. The join to c keeps only objects that have a parent.
        /// </summary>
        public override DataSet GetTrigger(string objectName)
        {
            string strSQL = "select sysobjects.name as TriggerName, syscomments.text as TriggerBody from  syscomments inner join sysobjects on sysobjects.ID = syscomments.ID inner join sysobjects c on c.id= sysobjects.parent_obj";
            strSQL += " where sysobjects.name=@objectName";
            return SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL, NewParameter("@objectName", objectName));
        }

        /// <summary>
        /// Lists the triggers whose parent object has the given name, one row for each text chunk.
        /// </summary>
        public override DataSet GetTriggers(string objectName)
        {
            string strSQL = "select sysobjects.name as TriggerName, syscomments.text from  syscomments inner join sysobjects on sysobjects.ID = syscomments.ID inner join sysobjects c on c.id= sysobjects.parent_obj";
            strSQL += " where c.name =@objectName";
            return SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL, NewParameter("@objectName", objectName));
        }

        /// <summary>
        /// objectType is not used; any object with this name contributes its syscomments text.
        /// </summary>
        public override string GetComment(string objectName, string objectType)
        {

            // Source longer than one syscomments row spans several, which are joined in their colid
            // order.
            string strSQL = "select syscomments.text from  syscomments inner join sysobjects on sysobjects.ID = syscomments.ID WHERE name=@objectName order by syscomments.colid";
            DataTable dtResult = SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL, NewParameter("@objectName", objectName)).Tables[0];
            if ((dtResult != null) && (dtResult.Rows.Count != 0))
            {
                string text = "";
                foreach (DataRow row in dtResult.Rows)
                {
                    text += row["text"].ToString();
                }
                return text;
            }
            return "";

        }

        public override DataSet GetIndexes(string objectName)
        {
            // For example, a status of 18 gives (18 & 2) / 2 = 1, and a status of 16 gives 0.
            string strSQL = "select sysindexes.name as IndexName, (sysindexes.status & 2) / 2 as isUnique from sysindexes inner join sysobjects on sysobjects.id = sysindexes.id";
            strSQL += " where sysobjects.name = @objectName";
            // The used>0 and non-null keys filters keep rows that carry index keys. isUnique is 1
            // for an index whose status has the unique bit (2), else 0.
            strSQL += " and sysindexes.used>0";
            strSQL += " and not keys is null";
            return SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL, NewParameter("@objectName", objectName));
        }

        /// <summary>
        /// rkeyid is the referenced (master) table and fkeyid the referencing (detail) table, and
        /// each column is resolved by its colid. The result has one row per foreign-key column pair
        /// in which the named table is on either side.
        /// </summary>
        public override DataSet GetRelationships(string objectName)
        {
            string strSQL = "select sysobjects.name as masterTable, detailObjects.name as DetailTable, masterColumn.name as MasterColumn, detailColumn.name as DetailColumn";
            strSQL += " from sysforeignkeys inner join sysobjects on sysobjects.id = sysforeignkeys.rkeyid";
            strSQL += " inner join sysobjects as detailObjects on detailObjects.id = sysforeignkeys.fkeyid";
            strSQL += " inner join syscolumns as detailColumn on detailColumn.id = sysforeignkeys.fkeyid and detailColumn.colid = sysforeignkeys.fkey";
            strSQL += " inner join syscolumns as masterColumn on masterColumn.id = sysforeignkeys.rkeyid and masterColumn.colid = sysforeignkeys.rkey";
            strSQL += " where ( sysobjects.name=@objectName or detailObjects.name=@objectName)";
            DataSet result = SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strSQL, NewParameter("@objectName", objectName));
            result.Locale = CultureInfo.InvariantCulture;
            // LinkTable is added before the row check, so the column exists even when no
            // relationships are found.
            result.Tables[0].Columns.Add("LinkTable");
            if ((result != null) && (result.Tables.Count != 0) && (result.Tables[0].Rows.Count != 0))
            {
                for (int i = 0; i < result.Tables[0].Rows.Count; i++)
                {
                    // The query aliases the column as masterTable; DataRow lookup by name ignores
                    // case, so "MasterTable" finds it.
                    if (string.Compare(result.Tables[0].Rows[i]["MasterTable"].ToString(), objectName, true) == 0)
                        result.Tables[0].Rows[i]["LinkTable"] = result.Tables[0].Rows[i]["DetailTable"];
                    else
                        result.Tables[0].Rows[i]["LinkTable"] = result.Tables[0].Rows[i]["MasterTable"];
                    this.SeeAlso.Add(result.Tables[0].Rows[i]["LinkTable"].ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// The subquery finds columns belonging to constraints whose sysobjects row has xtype 'PK',
        /// and the outer query returns them once each. Each match sets the first grid row with that
        /// column name to "1". A null or empty set is returned unchanged.
        /// </summary>
        public DataSet GetPrimaryKeys(DataSet ds, string objectName)
        {
            if ((ds != null) && (ds.Tables.Count != 0) && (ds.Tables[0].Rows.Count != 0))
            {
                string strPrimaryKeysSQL = "select DISTINCT column_name as ColumnName from information_schema.key_column_usage";
                strPrimaryKeysSQL += " where table_name=@objectName";
                strPrimaryKeysSQL += " and column_name in(";
                strPrimaryKeysSQL += " select column_name as ColumnName";
                strPrimaryKeysSQL += " from information_schema.key_column_usage "; 
                strPrimaryKeysSQL += " inner join sysobjects"; 
                strPrimaryKeysSQL += " on sysobjects.name = information_schema.key_column_usage.constraint_name";
                strPrimaryKeysSQL += " inner join sysconstraints";
                strPrimaryKeysSQL += " on sysconstraints.constid = sysobjects.id";
                strPrimaryKeysSQL += " where table_name=@objectName";
                strPrimaryKeysSQL += " and xtype='PK')";

                DataTable dtValue = SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strPrimaryKeysSQL, NewParameter("@objectName", objectName)).Tables[0];

                if ((dtValue != null) && (dtValue.Rows.Count != 0))
                {
                    for (int i = 0; i < dtValue.Rows.Count; i++)
                    {
                        DataRow[] rows = ds.Tables[0].Select("OBJECT_Detail_ColumnName='" + dtValue.Rows[i]["ColumnName"].ToString().Replace("'", "''") + "'");
                        if (rows != null && rows.Length > 0)
                        {
                            rows[0]["OBJECT_FieldIsKey"] = "1";
                        }
                    }
                }
            }
            return ds;
        }

        /// <summary>
        /// For each foreign-key column of the named table, the method marks the row "FK" and
        /// appends an HTML link to the master table's page. If a description already exists, it
        /// inserts "&lt;br&gt;" first. For example, "Owner" on a column that references Customers
        /// becomes "Owner&lt;br&gt;Master table: &lt;a
        /// href=\"DBManual.U.Customers.html\"&gt;Customers&lt;/a&gt;".
        /// </summary>
        public DataSet GetForeignKeys(DataSet ds, string objectName)
		{
			if ((ds != null) && (ds.Tables.Count!=0) && (ds.Tables[0].Rows.Count!=0))
			{
                string strForeignKeysSQL = "select syscolumns.name as ColumnName, masterObject.name as masterName";
                strForeignKeysSQL += " from sysforeignkeys inner join sysobjects on sysobjects.id = sysforeignkeys.fkeyid";
                strForeignKeysSQL += " inner join sysobjects  as masterObject on masterObject.id = sysforeignkeys.rkeyid";
                strForeignKeysSQL += " inner join syscolumns on syscolumns.colid=sysforeignkeys.fkey and syscolumns.id=sysforeignkeys.fkeyid";
                strForeignKeysSQL += " where sysobjects.name=@objectName";

				DataTable dtValue = SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, strForeignKeysSQL, NewParameter("@objectName", objectName)).Tables[0];

				if((dtValue != null) && (dtValue.Rows.Count!=0))
				{
					for (int i=0;i<dtValue.Rows.Count;i++)
					{
						DataRow[] rows = ds.Tables[0].Select("OBJECT_DETAIL_ColumnName ='" + dtValue.Rows[i]["ColumnName"].ToString().Replace("'", "''") + "'");
						if (rows!=null && rows.Length>0)
						{
							rows[0]["OBJECT_FieldIsKey"] = "FK";
                            // A DBNull description converts to an empty string, so no separator is
                            // added before the link.
                            if ((rows[0]["OBJECT_FieldDescription"] != null) && (rows[0]["OBJECT_FieldDescription"].ToString().Trim().Length != 0))
                            {
                                rows[0]["OBJECT_FieldDescription"] +=  "<br>";
                            }
							rows[0]["OBJECT_FieldDescription"] += "Master table: <a href=\"DBManual.U." + dtValue.Rows[i]["masterName"].ToString() + ".html\">" + dtValue.Rows[i]["masterName"].ToString() + "</a>";

                            // Each master table is added to SeeAlso only once, even when several
                            // columns reference it.
                            if (!this.SeeAlso.Contains(dtValue.Rows[i]["masterName"].ToString())) this.SeeAlso.Add(dtValue.Rows[i]["masterName"].ToString());

						}
					}
				}
			}
			return ds;
        }

        public override DataSet GetPackagesObjects(string objectName)
        {
            return null;
        }

        public override string GetSourceCode(string groupName, string objectName)
        {
            return "";
        }

        /// <summary>
        /// A null value becomes an empty string so the parameter always carries a string.
        /// </summary>
        private static SqlParameter NewParameter(string name, string value)
        {
            return new SqlParameter(name, value ?? string.Empty);
        }
    }
}
