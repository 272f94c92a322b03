/*
 * Reads Oracle data dictionary views such as ALL_OBJECTS, ALL_SOURCE and ALL_CONSTRAINTS for the
 * schema named by InitialCatalog, upper-cased, and returns the rows as DataSets or as joined text.
 * Each public override builds its SQL text and hands the owner and object names, as named
 * parameters, to one of two private helpers, and each helper call opens and closes its own
 * connection. GetTypeGroup turns short type codes into Oracle object type words for listing and
 * counting. GetRelationships also adds each linked table name to the inherited SeeAlso collection.
 * Source text from ALL_SOURCE comes back with spaces turned into &nbsp; for HTML display.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Text.RegularExpressions;
using Oracle.DataAccess.Client;

namespace DBManual.Databases
{
	public class OracleDatabase : BaseDatabase
	{
		public OracleDatabase()
		{
			
			// Sets inherited settings: the OLE DB provider name, and a flag saying this database
			// has packages, whose source GetPackagesObjects and GetSourceCode read.
			OleDBProviderName="msdaora";
			HasPackages=true;
		}
		
		/// <summary>
		/// Runs a query on a new connection and returns every row in the DataSet's first table,
		/// which is what every caller reads as Tables[0].
		/// </summary>
		private DataSet ExecuteDataSet(string strSQL, params OracleParameter[] parameters)
		{
			DataSet dsResult=new DataSet();
			dsResult.Locale = System.Globalization.CultureInfo.InvariantCulture;
			OracleConnection myConn=new OracleConnection(this.ConnectionString);
			// The connection is closed also when the query fails.
			try
			{
				myConn.Open();
				
				OracleCommand mycommand=new OracleCommand(strSQL,myConn);
				// Name binding matches each parameter to its :placeholder whatever the array
				// order, so GetTrigger can pass ownerName first while GetIndexes passes it second,
				// and GetRelationships can reuse :ownerName in several places.
				mycommand.BindByName=true;
				if(parameters!=null)
				{
					mycommand.Parameters.AddRange(parameters);
				}
				OracleDataAdapter myadapter=new OracleDataAdapter(mycommand);
				myadapter.Fill(dsResult);
				mycommand.Dispose();
			}
			finally
			{
				myConn.Close();
				myConn.Dispose();
			}
			return dsResult;
		}
		
		/// <summary>
		/// Returns the first column of the first row as an int; an Oracle count arrives as decimal,
		/// so the cast is needed.
		/// </summary>
		private int ExecuteScalar(string strSQL, params OracleParameter[] parameters)
		{
			decimal res=0;
			OracleConnection myConn=new OracleConnection(this.ConnectionString);
			// The connection is opened before the try, so a failure to connect reaches the caller
			// instead of turning into 0.
			myConn.Open();
			
			OracleCommand mycommand=new OracleCommand(strSQL,myConn);
			mycommand.BindByName=true;
			if(parameters!=null)
			{
				mycommand.Parameters.AddRange(parameters);
			}
			try
			{
				 res=(decimal) mycommand.ExecuteScalar();
			}
			catch
			{
				// Any failure while executing or casting, including a null result, gives 0.
				res=0;
			}
			finally
			{
				mycommand.Dispose();
				myConn.Close();
				myConn.Dispose();
			}
			
			return Convert.ToInt32(res);
		}
		
		/// <summary>
		/// Maps a short code to an ALL_OBJECTS object_type, for example "PA" to "PACKAGE"; any
		/// other code gives an empty string, which callers take as "no result".
		/// </summary>
		private string GetTypeGroup(string type)
		{
			string objectType ="";
			switch (type)
			{
				case "U" :
					objectType="TABLE";
					break;
				case "V" :
					objectType="VIEW";
					break;
				case "P" :
					objectType="PROCEDURE";
					break;
				case "PA" :
					objectType="PACKAGE";
					break;
				case "TF" :
					objectType="FUNCTION";
					break;
				default :
					objectType="";
					break;
			}
			return objectType;
		}
		
		
		
		
		public override DataSet GetDependsOnObject(string objectName)
		{
			string sql;
			// The two empty columns fill out the result's columns. DISTINCT removes repeated
			// dependency rows, and skipping PACKAGE BODY keeps a package from being listed again
			// for its body.
			sql="select distinct Name as DependsOn, Type as ObjectType, '' as Depends, '' as ObjectType2 , owner from ALL_DEPENDENCIES";
			sql+=" WHERE upper(REFERENCED_NAME)=:objName";
			// Only the referenced object's owner is filtered, so dependents in other schemas
			// appear, each with its own owner column.
			sql+=" AND upper(REFERENCED_OWNER)=:ownerName";
			sql+=" AND NOT TYPE='PACKAGE BODY'";
			sql+=" ORDER BY Name";
			
			return ExecuteDataSet(sql, new OracleParameter("objName", objectName.ToUpper()), new OracleParameter("ownerName", this.InitialCatalog.ToUpper()));
		}
		
		public override DataSet GetIndexes(string objectName)
		{
			string sql="select INDEX_NAME as IndexName, UNIQUENESS as isUnique   from ALL_INDEXES";
			sql+=" where upper(TABLE_Name) = :objName";
			// owner is compared without upper(), so it matches because the parameter value is
			// already upper-cased.
			sql+=" and owner= :ownerName";
			return ExecuteDataSet(sql, new OracleParameter("objName", objectName.ToUpper()), new OracleParameter("ownerName", this.InitialCatalog.ToUpper()));
		}
		
		
		
		public override DataSet GetDatabaseObjects(string type)
		{
			// A null or empty code, or any code GetTypeGroup does not know, returns null rather
			// than an empty DataSet.
			if(type==null || type.Length==0) 
			{
				return null;
			}
			string typeGroup=GetTypeGroup(type);
			if(typeGroup.Length==0)
			{
				return null;
			}
			// typeGroup can only be one of the five words from GetTypeGroup, so no caller text
			// reaches this concatenation.
			string sql="SELECT OBJECT_NAME as OBJECT_Name FROM ALL_OBJECTS DatabaseObjects where object_type='" + typeGroup +  "' and OWNER=:ownerName";
			
			return ExecuteDataSet(sql, new OracleParameter("ownerName", this.InitialCatalog.ToUpper()));
		}
		
		public override DataSet GetTrigger(string objectName)
		{
			// Returns the name and body of one trigger, looked up by the trigger's own name.
			string sql="select TRIGGER_Name as TriggerName, Trigger_Body as TriggerBody from ALL_TRIGGERS where owner = :ownerName";
			sql+=" AND upper(TRIGGER_NAME)=:objName";
			
			return ExecuteDataSet(sql, new OracleParameter("ownerName", this.InitialCatalog.ToUpper()), new OracleParameter("objName", objectName.ToUpper()));
		}
		public override DataSet GetTriggers(string objectName)
		{
			// Lists the names of the triggers defined on the given table.
			string sql="select TRIGGER_Name as TriggerName from ALL_TRIGGERS where owner = :ownerName";
			sql+=" AND upper(TABLE_NAME)=:objName";
			
			return ExecuteDataSet(sql, new OracleParameter("ownerName", this.InitialCatalog.ToUpper()), new OracleParameter("objName", objectName.ToUpper()));
		}
		/// <summary>
		/// Returns 0 for a null, empty or unknown code, and also when the count query fails.
		/// </summary>
		public override int GetNumberOfObjects(string type)
		{
			if(type==null || type.Length==0) 
			{
				return 0;
			}
			string typeGroup=GetTypeGroup(type);
			if(typeGroup.Length==0)
			{
				return 0;
			}
			string sql="SELECT count(OBJECT_NAME) as hCount FROM ALL_OBJECTS where object_type='" + typeGroup +  "' and OWNER=:ownerName";
			return ExecuteScalar(sql, new OracleParameter("ownerName", this.InitialCatalog.ToUpper()));
		}
		
		
		public override string GetDescription(string objectName)
		{
			
			string strsql="select comments from ALL_TAB_COMMENTS where upper(table_name)=:objName and owner=:ownerName";
			// Only the first comment row is used; when there is no row the result is an empty
			// string.
			DataTable dtbl=ExecuteDataSet(strsql, new OracleParameter("objName", objectName.ToUpper()), new OracleParameter("ownerName", this.InitialCatalog.ToUpper())).Tables[0];
			if(dtbl!=null && dtbl.Rows.Count>0)
			{
				return dtbl.Rows[0]["comments"].ToString();
			}
			return "";
		}
		
		public override DataSet GetFields(string objectName, string objectType)
		{
			// DECODE turns nullable 'N' into 0 and any other value into 1.
			string sql="select a.object_name as OBJECT_Name, b.column_name as OBJECT_DETAIL_ColumnName, b.data_type as OBJECT_FieldType, b.data_length as OBJECT_FieldLenght, c.comments as OBJECT_FieldDescription, DECODE(b.nullable,'N',0,1) as nullable" ; 
			sql+=" from all_objects a, ALL_TAB_COLUMNS b,ALL_COL_COMMENTS c";
			sql+=" where a.object_name = b.table_name";
			sql+=" and a.owner = b.owner";
			sql+=" and c.owner = a.owner";
			sql+=" and c.TABLE_Name = a.object_name";
			sql+=" and c.column_name = b.COLUMN_NAME";
			sql+=" and b.owner=:ownerName";
			sql+=" and upper(object_name)=:objName";
			sql+=" order by column_id";
			
			DataSet dsResult=ExecuteDataSet(sql, new OracleParameter("ownerName", this.InitialCatalog.ToUpper()), new OracleParameter("objName", objectName.ToUpper()));
			dsResult.Locale = System.Globalization.CultureInfo.InvariantCulture;
			// A table or view with no matching columns returns null rather than an empty DataSet.
			if(dsResult==null || dsResult.Tables.Count==0 || dsResult.Tables[0].Rows.Count==0)
			{
				return null;
			}
			// Holds "0" for a plain column, "1" for a column in the primary key and "FK" for one
			// in a foreign key.
			dsResult.Tables[0].Columns.Add("OBJECT_FieldIsKey", typeof(string));
			for(int i=0;i<dsResult.Tables[0].Rows.Count;i++)
			{
				dsResult.Tables[0].Rows[i]["OBJECT_FieldIsKey"]=0;
			}
			
			sql="select a.constraint_type, b.column_name";
			sql+=" FROM all_constraints a , ALL_CONS_COLUMNS b";
			sql+=" WHERE b.constraint_name = a.CONSTRAINT_NAME";
			sql+=" AND a.owner=:ownerName AND b.owner=a.owner";
			sql+=" AND a.constraint_type in ('P','R')";
			sql+=" AND upper(a.table_name)=:objName";
			// Reads every column that belongs to the table's primary key ('P') or a foreign key
			// ('R').
			DataSet ds=ExecuteDataSet(sql, new OracleParameter("ownerName", this.InitialCatalog.ToUpper()), new OracleParameter("objName", objectName.ToUpper()));
			if(ds!=null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
			{
				
				DataRow[] myrows;
				for(int i=0;i<ds.Tables[0].Rows.Count;i++)
				{
					// The column name is placed in a DataTable filter inside single quotes, with its
					// own quotes doubled.
					myrows=dsResult.Tables[0].Select("OBJECT_DETAIL_ColumnName='" + ds.Tables[0].Rows[i]["COLUMN_Name"].ToString().Replace("'","''")+"'");
					if(myrows.Length>0)
					{
						// A column in both kinds of key ends with the mark from whichever of its
						// constraint rows comes last, since each row overwrites the mark.
						if(ds.Tables[0].Rows[i]["constraint_type"].ToString().ToUpper().Equals("P"))
						{
							myrows[0]["OBJECT_FieldIsKey"]="1";
						}
						else
						{
							myrows[0]["OBJECT_FieldIsKey"]="FK";
						}
					}
				}
				// Marks the rows as unchanged, so the added key marks are not left as pending
				// edits.
				dsResult.AcceptChanges();
			}
			ds.Dispose();
			return dsResult; 
		}

		
		public override string GetComment(string objectName, string objectType)
		{
			StringBuilder sbsql=new StringBuilder("");
			
			// The name is passed as given, not upper-cased, so it must match the dictionary's case
			// exactly.
			string strsql="select text from ALL_SOURCE WHERE OWNER=:ownerName";
			strsql+=" AND NAME=:objName";
			strsql+=" ORDER BY line";
			DataSet ds=ExecuteDataSet(strsql, new OracleParameter("ownerName", this.InitialCatalog.ToUpper()), new OracleParameter("objName", objectName));
			if(ds!=null && ds.Tables.Count!=0 && ds.Tables[0].Rows.Count!=0)
			{
				for(int i=0;i<ds.Tables[0].Rows.Count;i++)
				{
					
					// Spaces become &nbsp; so indentation survives when the text is shown as HTML.
					// View text below is added without this change.
					sbsql.Append(ds.Tables[0].Rows[i]["text"].ToString().Replace(" ","&nbsp;") + Environment.NewLine);
				}
			}
			else
			{
				// With no stored source lines, the name is tried as a view and its query text is
				// returned instead; with neither, the result is empty.
				strsql="select text from all_views where owner=:ownerName";
				strsql+=" AND VIEW_NAME=:objName";
				ds=ExecuteDataSet(strsql, new OracleParameter("ownerName", this.InitialCatalog.ToUpper()), new OracleParameter("objName", objectName));
				if(ds!=null && ds.Tables.Count!=0 && ds.Tables[0].Rows.Count!=0)
				{
					for(int i=0;i<ds.Tables[0].Rows.Count;i++)
					{
						sbsql.Append(ds.Tables[0].Rows[i]["text"].ToString() + Environment.NewLine);
					}
				}
					
			}
			if(ds!=null)
			{ 
				ds.Dispose();
			}
			return sbsql.ToString();
			
		}
		
		
		
		
		
		
		public override DataSet GetRelationships(string objectName)
		{
			// Pairs each foreign key constraint (detail) with the key it references (master),
			// giving one row per column pair.
			string sql="select detailTable.TABLE_Name as DetailTable,  masterTable.TABLE_Name as MasterTable, detailColumns.COLUMN_Name as detailColumn, masterColumns.COLUMN_NAME as MasterColumn ";
			sql+=" from all_constraints detailTable, all_constraints masterTable, ALL_CONS_COLUMNS detailColumns,ALL_CONS_COLUMNS masterColumns";
			sql+=" where  detailTable.R_CONSTRAINT_NAME = masterTable.CONSTRAINT_NAME";
			sql+=" AND detailColumns.constraint_name = detailTable.CONSTRAINT_NAME";
			sql+=" AND masterColumns.CONSTRAINT_NAME = masterTable.CONSTRAINT_Name";
			// The columns of a key of several columns are paired by their position in it.
			sql+=" AND detailColumns.POSITION = masterColumns.POSITION";
			
			sql+=" AND detailTable.OWNER = :ownerName";
			sql+=" AND masterTable.OWNER = :ownerName";
			
			sql+=" AND detailColumns.OWNER = :ownerName";
			sql+=" AND masterColumns.OWNER = :ownerName";
			
			// Keeps links where the table is on either side.
			sql= sql+ " AND (upper(detailTable.TABLE_NAME)=:objName or upper(masterTable.TABLE_NAME)=:objName)";
				
		
			DataSet dsResult=ExecuteDataSet(sql, new OracleParameter("ownerName", this.InitialCatalog.ToUpper()), new OracleParameter("objName", objectName.ToUpper()));
			dsResult.Locale = System.Globalization.CultureInfo.InvariantCulture;
			// LinkTable receives the table on the other side of each link from objectName.
			dsResult.Tables[0].Columns.Add("LinkTable");
			if(dsResult!=null &&  dsResult.Tables.Count!=0 && dsResult.Tables[0].Rows.Count!=0)
			{
				for(int i=0;i<dsResult.Tables[0].Rows.Count;i++)
				{
					// Example: for objectName "orders", a row with master ORDERS and detail
					// ORDER_ITEMS gets ORDER_ITEMS, and a row with master CUSTOMERS gets
					// CUSTOMERS.
					if(string.Compare(dsResult.Tables[0].Rows[i]["MasterTable"].ToString(),objectName,true)==0)
					{
						dsResult.Tables[0].Rows[i]["LinkTable"] = dsResult.Tables[0].Rows[i]["DetailTable"];
					}
					else
					{
						dsResult.Tables[0].Rows[i]["LinkTable"] = dsResult.Tables[0].Rows[i]["MasterTable"];
					}
					// Added once per row, so a key of two columns adds the same name twice.
					SeeAlso.Add(dsResult.Tables[0].Rows[i]["LinkTable"].ToString());
				}
			}
			return dsResult;
		}
		
		public override DataSet GetPackagesObjects(string objectName)
		{
			string sql ;
			// Takes package spec lines that contain the word PROCEDURE in any case; the rows are
			// ordered by the raw line text.
			sql =	"select all_source.name as package_name, text as object_name from all_source where owner=:ownerName" +
				" and type='PACKAGE' and upper(trim(text)) like upper('%Procedure%') and upper(name) = :objName" 
				+ " order by object_name";
			DataSet ds=ExecuteDataSet(sql, new OracleParameter("ownerName", this.InitialCatalog.ToUpper()), new OracleParameter("objName", objectName.ToUpper()));
			
			if(ds!=null && ds.Tables.Count!=0 && ds.Tables[0].Rows.Count!=0)
			{
				int ppos=0;
				for(int i=0;i<ds.Tables[0].Rows.Count;i++)
				{
					if(ds.Tables[0].Rows[i]["OBJECT_Name"] != null && ds.Tables[0].Rows[i]["OBJECT_Name"] != System.DBNull.Value)
					{
						ds.Tables[0].Rows[i]["OBJECT_Name"]=ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().Trim();
						// Lines beginning with -- are left as they are.
						if(!ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().StartsWith("--"))
						{
					
							ds.Tables[0].Rows[i]["OBJECT_Name"]=ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().Replace("\n","").Trim();
							// Example: "PROCEDURE load_data(p_id IN NUMBER);" gives "load_data"; a
							// procedure with no parameters such as "PROCEDURE refresh;" keeps its
							// semicolon as "refresh;".
							ppos=ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().ToUpper().IndexOf("PROCEDURE ");
							if(ppos<0)
							{
								// Without "PROCEDURE " followed by a space, ppos+10 equals the
								// length, so the line becomes an empty string.
								ppos=ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().Length-10;
							}
							ds.Tables[0].Rows[i]["OBJECT_Name"]=ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().Substring(ppos+10); 
							ppos=ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().ToUpper().IndexOf("(");
							// The cut is made only when "(" is past the first character.
							if(ppos>0)
							{
								ds.Tables[0].Rows[i]["OBJECT_Name"]=ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().Substring(0,ppos);
							}
						}
					}
				}
				ds.AcceptChanges();
			}
			return ds;

		}
		
		public override string GetSourceCode(string groupName, string objectName)
		{
			StringBuilder sbsql=new StringBuilder("");
			// Returns an empty string when either name is null or empty, or when the procedure is
			// not found in the package body.
			if(objectName!=null && objectName.Length!=0 && groupName !=null && groupName.Length!=0)
			{
				string strsql="select * from all_source where owner=:ownerName";
				strsql+=" and type='PACKAGE BODY'";
				strsql+=" AND upper(name)=:groupName";
				strsql+=" ORDER BY line";
				DataSet ds=ExecuteDataSet(strsql, new OracleParameter("ownerName", this.InitialCatalog.ToUpper()), new OracleParameter("groupName", groupName.ToUpper()));
				ds.Locale = System.Globalization.CultureInfo.InvariantCulture;
				if(ds!=null && ds.Tables.Count!=0 && ds.Tables[0].Rows.Count!=0)
				{
					string text="";
					int length=0;
					int pos=-1;
					int blocks=0;
					bool found=false;
					for(int i=0;i<ds.Tables[0].Rows.Count;i++)
					{
						text=ds.Tables[0].Rows[i]["TEXT"].ToString();
						// Before copying, a line containing PROCEDURE anywhere starts a candidate.
						// When the name matches, copying begins. Later source lines are then
						// appended until the procedure's own END, bare or with its name, closes the
						// last block that a BEGIN opened; END IF, END LOOP and END CASE close none.
						pos=text.ToUpper().IndexOf("PROCEDURE");
						if(pos>=0 && !found)
						{
							// Skips the nine letters of PROCEDURE. The name runs to the first "("
							// or to the end of the line, so "  PROCEDURE load_data (p IN NUMBER)
							// IS" gives LOAD_DATA.
							text=text.Substring(pos+9);
							length=text.IndexOf('(');
							if(length<0)
							{
								length=text.Length;
							}
							string functionName=text.Substring(0,length).Trim().ToUpper();
							if( functionName.Equals(objectName.ToUpper()))
							{
								// The first copied line starts just after the word PROCEDURE.
								sbsql.Append(text.Replace(" ","&nbsp;") + Environment.NewLine);
								found=true;
							}
						}
						else if (found)
						{
							sbsql.Append(text.Replace(" ","&nbsp;") + Environment.NewLine);
							string line=text.Trim().Replace("\n","").ToUpper();
							// Example: BEGIN, then a nested BEGIN, then END; and END load_data;
							// take blocks through 1, 2, 1 and 0, and copying stops on that last
							// line.
							if(Regex.IsMatch(line,@"\bBEGIN\b"))
							{
								blocks++;
							}
							if(Regex.IsMatch(line,@"^END\b") && !Regex.IsMatch(line,@"^END\s+(IF|LOOP|CASE)\b") && line.EndsWith(";"))
							{
								blocks--;
								// When blocks reaches zero on an END naming something else,
								// copying goes on.
								if(blocks<=0 && (line=="END;" || line.Replace(" ","")=="END"+objectName.ToUpper()+";"))
								{
									found=false;
									break;
								}
							}

						}
						
					}
				}
			}
			return sbsql.ToString();
			
		}
		
		
	}
}
