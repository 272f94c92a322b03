/*
 * Reads an Access database's catalog through the Jet OLE DB provider. Each method opens its own
 * OleDbConnection from "Provider=", the provider name and the inherited ConnectionString. It loads
 * a whole OLE DB schema rowset, filters it in memory with DataTable.Select on the object name, and
 * reshapes the rows into DataSets with fixed column names. Object kinds arrive as the codes "U",
 * "V" and "P" for tables, views and procedures. GetFields builds the column list, then hands it to
 * GetForeignKeys and GetPrimaryKeys, which mark key columns in place. Triggers, packages and
 * dependencies return null.
 */
#region using

using System;

using System.Data;
using System.Data.OleDb;

#endregion

namespace DBManual.Databases
{
	public class MsAccessDatabase:BaseDatabase
	{
		#region Constructor
		//---------------------------------------------------------------------
		// constructor
		//---------------------------------------------------------------------
		public MsAccessDatabase():base()
		{
			// Every connection in this class is opened with this provider name; HasPackages stays
			// false for this kind.
			OleDBProviderName="Microsoft.Jet.OLEDB.4.0";
			HasPackages=false;
		}
		#endregion

		#region Private Methods
		//---------------------------------------------------------------------
		// getschemaid
		//---------------------------------------------------------------------
		public Guid GetSchemaId(string type)
		{
			// Any code other than "U", "V" or "P", null included, leaves Guid.Empty, which callers
			// treat as an unknown kind.
			Guid ret_sch=Guid.Empty;
			
			switch(type)
			{
				case "U":
					ret_sch=OleDbSchemaGuid.Tables;
					break;

				case "V":
					ret_sch=OleDbSchemaGuid.Views;
				break;

				case "P":
					ret_sch=OleDbSchemaGuid.Procedures;
				break;

			}

			return ret_sch;
		}
		#endregion

		#region implement
		//---------------------------------------------------------------------
		// GetNumberOfObjects
		//---------------------------------------------------------------------
		public override int GetNumberOfObjects(string type)
		{
			// A null or empty type returns 0 without connecting; an unknown code opens the
			// connection but still returns 0.
			int ret_value=0;
			if(type!=null && type.Length>0)
			{
				OleDbConnection cn=new OleDbConnection("Provider="+ OleDBProviderName+ ";"+ConnectionString);
				Guid id_schema=GetSchemaId(type);
	
				// Open happens before the try, so the Close in finally runs only after Open has
				// succeeded.
				cn.Open();
				try
				{
					if(id_schema!=Guid.Empty)
					{
						DataSet ds=new DataSet();
						ds.Tables.Add(cn.GetOleDbSchemaTable(id_schema,null));
						if(ds!=null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
						{
							// Of the three rowsets, only the tables rowset has TABLE_TYPE. There,
							// only rows typed 'TABLE' are counted, which leaves out other types
							// such as system tables. Views and procedures are counted row by row.
							if(ds.Tables[0].Columns.Contains("TABLE_TYPE"))
							{
								DataRow[] list_Tbl=ds.Tables[0].Select("TABLE_TYPE='TABLE'");
								ret_value=list_Tbl.Length;
							}
							else
							{
							ret_value=ds.Tables[0].Rows.Count;
						}
					}

					}

				}
				finally
				{
					//Release resource
					cn.Close();
				}

			}
			return ret_value;
		}
		#endregion

		#region implement
		//---------------------------------------------------------------------
		// GetDependsOnObject
		//---------------------------------------------------------------------
		public override System.Data.DataSet GetDependsOnObject(string objectName)
		{
			// Always returns null, not an empty DataSet.
			return null;
		}
		#endregion

		#region implement
		//---------------------------------------------------------------------
		// GetDatabaseObjects
		//---------------------------------------------------------------------
		public override DataSet GetDatabaseObjects(string type)
		{
			// Returns null for an empty or unknown type, or when the rowset has no rows. Otherwise
			// it returns a DataSet with one table "Info" holding an OBJECT_Name column.
			DataSet res=null;
			
			if(type!=null && type.Length>0)
			{
				Guid id_schema=GetSchemaId(type);

				if(id_schema!=Guid.Empty)
				{
					DataSet ds=new DataSet();
					OleDbConnection cn=new OleDbConnection("Provider="+ OleDBProviderName+ ";"+ConnectionString);
	
					cn.Open();
					try
					{
						ds.Tables.Add(cn.GetOleDbSchemaTable(id_schema,null));
						if(ds!=null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
						{
							res=new DataSet();
							res.Tables.Add("Info");
							res.Tables["Info"].Columns.Add("OBJECT_Name");
							DataRow[] list=null;
							// Uses the same TABLE_TYPE filter as GetNumberOfObjects, so the listed
							// names agree with the count; an empty Select filter returns every
							// row.
							if(ds.Tables[0].Columns.Contains("TABLE_TYPE"))
							{
								list=ds.Tables[0].Select("TABLE_TYPE='TABLE'");
							}
							else
							{
								list=ds.Tables[0].Select("");
							}
							if(list.Length>0)
							{
								for(int i=0;i<list.Length;i++)
								{
									DataRow row=res.Tables["Info"].NewRow();
								
									// Tables and views read TABLE_NAME and procedures read
									// PROCEDURE_NAME. Column lookup falls back to a
									// case-insensitive match, so "TABLE_Name" finds the rowset's
									// column.
									switch(type)
									{
										case "U":
											row["OBJECT_Name"]=list[i]["TABLE_Name"];
											break;
									
										case "V":
											row["OBJECT_Name"]=list[i]["TABLE_Name"];
											break;

										case "P":
											row["OBJECT_Name"]=list[i]["PROCEDURE_Name"];
											break;

									}
									res.Tables["Info"].Rows.Add(row);
								}
							}
						}
					}
					finally
					{
						//Release resource
						cn.Close();
					}
					// The raw rowset is discarded after copying; only the reshaped result is
					// returned.
					if(ds!=null)
						ds.Dispose();
					return res;

				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}

		}
		#endregion
		
		#region implement
		//---------------------------------------------------------------------
		// GetDescription
		//---------------------------------------------------------------------
		public override string GetDescription(string objectName)
		{

			// Returns "" when no table matches. Quotes in objectName are doubled in the filter.
			string ret_Descr="";
			Guid id_schema=OleDbSchemaGuid.Tables;
				DataSet ds=new DataSet();
				OleDbConnection cn=new OleDbConnection("Provider="+ OleDBProviderName+ ";"+ConnectionString);
	
				cn.Open();
				try
				{
					ds.Tables.Add(cn.GetOleDbSchemaTable(id_schema,null));
					if(ds!=null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
					{
						DataRow[] list=ds.Tables[0].Select("TABLE_NAME='" + objectName.Replace("'","''") + "'");
						if(list.Length>0)
						{
							// Uses the first exact match; a DBNull description becomes "".
							ret_Descr=list[0]["Description"]==System.DBNull.Value?"":list[0]["Description"].ToString();
						}
					}
					else
					{
						// Views are tried only when the tables rowset is empty. They are added as
						// the second table, which the checks read.
						ds.Tables.Add(cn.GetOleDbSchemaTable(OleDbSchemaGuid.Views,null));
						if(ds!=null && ds.Tables.Count>1 && ds.Tables[1].Rows.Count>0)
						{
							DataRow[] list=ds.Tables[1].Select("TABLE_NAME='" + objectName.Replace("'","''") + "'");
							if(list.Length>0)
							{
								ret_Descr=list[0]["Description"]==System.DBNull.Value?"":list[0]["Description"].ToString();
						}
					}
					}

				}
				finally
				{
					//Release resource
					cn.Close();
				}

			return ret_Descr;

		}
		#endregion

		#region implement

		//---------------------------------------------------------------------
		// gettype
		//---------------------------------------------------------------------
		public string GetType(string typeId)
		{
			// Loads the Provider_Types rowset once into _ProviderTypes and reuses it on later
			// calls; it is loaded again only if the cache holds no table.
			if(_ProviderTypes==null || _ProviderTypes.Tables.Count==0)
			{
				_ProviderTypes=new DataSet();
				OleDbConnection cn=new OleDbConnection("Provider="+ OleDBProviderName+ ";"+ConnectionString);
	
				cn.Open();
				try
				{
					_ProviderTypes.Tables.Add(cn.GetOleDbSchemaTable(OleDbSchemaGuid.Provider_Types,null));
				}
				finally
				{
					cn.Close();
				}
			}
			
			string ret_val=typeId;
			if(_ProviderTypes!=null && _ProviderTypes.Tables.Count>0 && _ProviderTypes.Tables[0].Rows.Count>0)
			{
				try
				{
					// typeId is inserted unquoted, so it is compared as a number: "3" selects rows
					// with Data_Type 3 and returns the first one's Type_Name. A code with no
					// match, or any Select error, returns typeId unchanged.
					DataRow[] rows=_ProviderTypes.Tables[0].Select("Data_Type=" + typeId);
					if(rows.Length>0)
					{
						ret_val=rows[0]["Type_Name"].ToString();
					}
				}
				catch{}
			}
			return ret_val;
		}
		#endregion

		#region implement
			
		//---------------------------------------------------------------------
		// GetFields
		//---------------------------------------------------------------------
		DataSet _ProviderTypes;
			
		/// <summary>
		/// Returns null for an empty name or an empty columns rowset. Otherwise it returns a
		/// "Fields" table with one row per column of objectName, which is empty if no column
		/// matches. Type, length, description and position come from the rowset, nullability from a
		/// reader schema, and key flags from the two key helpers.
		/// </summary>
		public override DataSet GetFields(string objectName,string objectType)
		{
			DataSet ret_value=null;
			if(objectName!=null && objectName.Length>0)
			{
			DataSet columns=new DataSet();
			OleDbConnection conn=new OleDbConnection("Provider="+ OleDBProviderName+ ";"+ConnectionString);
	
			conn.Open();
			try
			{
				columns.Tables.Add(conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,null));
				if(columns!=null && columns.Tables.Count>0 && columns.Tables[0].Rows.Count>0)
				{
					ret_value=new DataSet();
					ret_value.Tables.Add("Fields");
					ret_value.Tables["Fields"].Columns.Add("OBJECT_name");
					ret_value.Tables["Fields"].Columns.Add("OBJECT_DETAIL_ColumnName");
					ret_value.Tables["Fields"].Columns.Add("OBJECT_FieldType");
					ret_value.Tables["Fields"].Columns.Add("OBJECT_FieldLenght");
					ret_value.Tables["Fields"].Columns.Add("OBJECT_FieldDescription");
					ret_value.Tables["Fields"].Columns.Add("OBJECT_FieldIsKey");
					ret_value.Tables["Fields"].Columns.Add("nullable");
					ret_value.Tables["Fields"].Columns.Add("isOutParam");
					ret_value.Tables["Fields"].Columns.Add("offset");

					// Sorting by ORDINAL_POSITION keeps the output in the table's column order;
					// offset stores that same position.
					DataRow[] rs=columns.Tables[0].Select("TABLE_NAME='" + objectName.Replace("'","''") + "'","ORDINAL_POSITION");
					if(rs.Length>0)
					{
						for(int i=0;i<rs.Length;i++)
						{

							DataRow row=ret_value.Tables[0].NewRow();
							row["OBJECT_name"]=objectName;
							row["OBJECT_DETAIL_ColumnName"]=rs[i]["COLUMN_NAME"]==null?"":rs[i]["COLUMN_NAME"].ToString();
							if(rs[i]["DATA_TYPE"]!=System.DBNull.Value)
							{
								// An Integer DATA_TYPE with these flags is shown as Autonumber, and a
								// WChar one with those flags as Memo. Anything else gets the provider
								// type name. COLUMN_FLAGS is unboxed as long, so a different boxed type
								// throws here.
								if(Convert.ToInt32(rs[i]["DATA_TYPE"])==(int)OleDbType.Integer && ((long)rs[i]["COLUMN_FLAGS"])==90)
								{
									row["OBJECT_FieldType"] ="Autonumber";
								}
								else
									if(Convert.ToInt32(rs[i]["DATA_TYPE"])==(int)OleDbType.WChar && ((long)rs[i]["COLUMN_FLAGS"])==234)
								{
									row["OBJECT_FieldType"] ="Memo";
								}
								else
								{
									row["OBJECT_FieldType"] =GetType(rs[i]["DATA_TYPE"].ToString());
								}

							}
							row["OBJECT_FieldLenght"]=rs[i]["CHARACTER_MAXIMUM_LENGTH"]==null?"":rs[i]["CHARACTER_MAXIMUM_LENGTH"].ToString();
							row["OBJECT_FieldDescription"]=rs[i]["Description"]==null?"":rs[i]["Description"].ToString();
							// Key, out-parameter and nullable cells start as "" or 0 and are
							// filled by the later passes.
							row["OBJECT_FieldIsKey"]="";
							row["isOutParam"]="";
							row["nullable"]=0;
							row["offset"]=rs[i]["ORDINAL_POSITION"];

							ret_value.Tables[0].Rows.Add(row);

						}

						// WHERE 1=2 returns no rows, so the command only supplies the result
						// schema. A ']' in the name is doubled to keep the bracketed identifier
						// intact.
						OleDbCommand cd=new OleDbCommand("select * from ["+ objectName.Replace("]","]]") + "] WHERE 1=2",conn);
						OleDbDataReader rdr=cd.ExecuteReader();
						try
						{
								System.Data.DataTable sc=rdr.GetSchemaTable();
								if(sc!=null && sc.Rows.Count>0)
								{
									for(int i=0;i<sc.Rows.Count;i++)
									{
									// Reader columns are matched to output rows by name; a reader
									// column with no matching row is skipped.
									rs=ret_value.Tables[0].Select("OBJECT_DETAIL_ColumnName='" + sc.Rows[i]["ColumnName"].ToString().Replace("'","''") +"'");

									if(rs.Length>0)
									{
										// nullable gets AllowDBNull as 1 or 0 only when the type
										// name already stored is "LongText", ignoring case; every
										// other type keeps 0. For example, a LongText column that
										// allows nulls gets 1.
										rs[0]["nullable"]=
											string.Compare(rs[0]["OBJECT_FieldType"].ToString(),"LongText",true)==0?
											Convert.ToInt32((bool)sc.Rows[i]["AllowDBNull"]):0;
									}
									}
								}
						}
						finally
						{
							rdr.Close();
							cd.Dispose();
						}
						// Foreign keys are marked first and primary keys second. A column in both
						// therefore ends with OBJECT_FieldIsKey "1" and keeps the master-table
						// link appended to its description.
						GetForeignKeys(ret_value,objectName);
						GetPrimaryKeys(ret_value,objectName);
					}
				}
				// delete and free memory
				if(columns!=null)
					columns.Dispose();

			}
			finally
			{
				conn.Close();
			}
			}
			return ret_value;
		}
		#endregion

		#region implement
		//---------------------------------------------------------------------
		// GetTrigger
		//---------------------------------------------------------------------
		public override DataSet GetTrigger(string objectName)
		{
			// Always returns null, not an empty DataSet.
			return null;
		}
		#endregion

		#region implement
		//---------------------------------------------------------------------
		// GetTriggers
		//---------------------------------------------------------------------
		public override DataSet GetTriggers(string objectName)
		{
			// Always returns null, not an empty DataSet.
			return null;
		}
		#endregion

		#region implement
		//---------------------------------------------------------------------
		// GetComment
		//---------------------------------------------------------------------
		public override string GetComment(string objectName, string objectType)
		{
			// objectType is not used. The name is looked up among views first, returning
			// VIEW_DEFINITION, then among procedures, returning PROCEDURE_DEFINITION; it returns
			// "" when neither matches.
			string ret_val="";
			
			Guid id_schema=OleDbSchemaGuid.Views;
			
				DataSet ds=new DataSet();
				OleDbConnection cn=new OleDbConnection("Provider="+ OleDBProviderName+ ";"+ConnectionString);
				cn.Open();
				try
				{
					ds.Tables.Add(cn.GetOleDbSchemaTable(id_schema,null));

					// Procedures are added as the second table, which the fallback lookup reads as
					// Tables[1].
					ds.Tables.Add(cn.GetOleDbSchemaTable(OleDbSchemaGuid.Procedures,null));
				}
				finally
				{
					cn.Close();
				}

				if(ds!=null && ds.Tables.Count>0)
				{
					DataRow[] list=ds.Tables[0].Select("TABLE_NAME='" + objectName.Replace("'","''") + "'");
					if(list.Length>0)
					{
						ret_val=list[0]["VIEW_DEFINITION"].ToString();
					}
					else
					{
						list=ds.Tables[1].Select("PROCEDURE_NAME='" + objectName.Replace("'","''") + "'");
						if(list.Length>0)
						{
							ret_val=list[0]["PROCEDURE_DEFINITION"].ToString();
						}
					}
			}
			return ret_val;
		}
		#endregion

		#region implement
			
		//---------------------------------------------------------------------
		// get_indexes
		//---------------------------------------------------------------------
		public override DataSet GetIndexes(string objectName)
		{
			// Always returns a DataSet. It has no tables when no index matches; otherwise it holds
			// an "Indexes" table sorted by INDEX_NAME.
			DataSet rowset=new DataSet();
			DataSet result=new DataSet();
		
			OleDbConnection conn=new OleDbConnection("Provider="+ OleDBProviderName+ ";"+ConnectionString);
			conn.Open();
			try
			{
				rowset.Tables.Add(conn.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes,null));
				if(rowset!=null && rowset.Tables.Count>0 && rowset.Tables[0].Rows.Count>0)
				{

				DataRow[] rs=rowset.Tables[0].Select("TABLE_NAME='" + objectName.Replace("'","''") + "'","INDEX_NAME");
				if(rs.Length>0  )
				{	
					result.Tables.Add("Indexes");		
					result.Tables[0].Columns.Add("IndexName");
					result.Tables[0].Columns.Add("isUnique");
					// The indexes rowset has one row per indexed column, so an index over two
					// columns yields two rows with the same IndexName.
					for(int i=0;i<rs.Length;i++)
					{
						DataRow row=result.Tables[0].NewRow();
						row["IndexName"]=rs[i]["INDEX_NAME"].ToString();
						// isUnique is "" when the text of UNIQUE is "false" in any case, and
						// "Unique" otherwise.
						row["isUnique"]=string.Compare(rs[i]["UNIQUE"].ToString(),"false",true)==0?"":"Unique";
						result.Tables[0].Rows.Add(row);
					}
				}
				}
			}
			finally
			{
				conn.Close();
			}
			
			return result;
		}

		#endregion

		#region implement
		//---------------------------------------------------------------------
		// getrelationship
		//---------------------------------------------------------------------
		public override DataSet GetRelationships(string objectName)
		{
			// Always returns a DataSet; the "RelationShips" table is added only when objectName is
			// on either side of some foreign key.
			DataSet rowset=new DataSet();
			DataSet result=new DataSet();
		
			OleDbConnection conn=new OleDbConnection("Provider="+ OleDBProviderName+ ";"+ConnectionString);
			conn.Open();
			try
			{
				rowset.Tables.Add(conn.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys,null));
				if(rowset!=null && rowset.Tables.Count>0 && rowset.Tables[0].Rows.Count>0)
				{
					DataTable table=rowset.Tables[0];
					DataRow[] rs=table.Select("FK_TABLE_NAME='" + objectName.Replace("'","''") + 
						"' or PK_TABLE_NAME='" + objectName.Replace("'","''") + "'");
					
					if(rs.Length>0)
					{	
						result.Tables.Add("RelationShips");		
						result.Tables[0].Columns.Add("LinkTable");
						result.Tables[0].Columns.Add("MasterColumn");
						result.Tables[0].Columns.Add("DetailColumn");
						for(int i=0;i<rs.Length;i++)
						{
							DataRow row=result.Tables[0].NewRow();
							// LinkTable names the table on the other side: for objectName "Orders"
							// referenced by "Lines", the row names "Lines". The name comparison
							// ignores case. MasterColumn and DetailColumn always hold the
							// primary-key and foreign-key columns respectively.
							if(string.Compare(objectName,rs[i]["PK_TABLE_NAME"].ToString(),true)==0)
							{
								row["LinkTable"]=rs[i]["FK_TABLE_NAME"].ToString();
							}
							else
							{
								row["LinkTable"]=rs[i]["PK_TABLE_NAME"].ToString();
							}
							row["MasterColumn"]=rs[i]["PK_COLUMN_NAME"].ToString();
							row["DetailColumn"]=rs[i]["FK_COLUMN_NAME"].ToString();
							result.Tables[0].Rows.Add(row);
						}
					}
				}
			}
			finally
			{
				conn.Close();
			}
			
			return result;
		}
		#endregion

		#region implement
		//---------------------------------------------------------------------
		// GetPackagesObjects
		//---------------------------------------------------------------------
		public override DataSet GetPackagesObjects(string objectName)
		{
			// Always returns null, not an empty DataSet.
			return null;
		}
		#endregion

		#region implement
		//---------------------------------------------------------------------
		// GetSourceCode
		//---------------------------------------------------------------------
		public override string GetSourceCode(string groupName,string objectName)
		{
			string ret_val="";
			// Only views return text: the definition of the view named objectName. Any other group
			// returns "".
			if(groupName=="V")
			{
			Guid id_schema=OleDbSchemaGuid.Views;
			
				DataSet ds=new DataSet();
				OleDbConnection cn=new OleDbConnection("Provider="+ OleDBProviderName+ ";"+ConnectionString);
				cn.Open();
				try
				{
					ds.Tables.Add(cn.GetOleDbSchemaTable(id_schema,null));
					if(ds!=null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
					{
						DataRow[] list=ds.Tables[0].Select("TABLE_NAME='" + objectName.Replace("'","''") + "'");
						if(list.Length>0)
						{
							ret_val=list[0]["VIEW_DEFINITION"].ToString();
						}
					}
				}
				finally
				{
					cn.Close();
				}
			}

				return ret_val;

		}
		#endregion

		#region implement
		//---------------------------------------------------------------------
		// Get_Primary_Keys
		//---------------------------------------------------------------------
		public DataSet GetPrimaryKeys(DataSet ds,string objectName)
		{
			// Sets OBJECT_FieldIsKey to "1" on rows of ds.Tables[0], the Fields table from
			// GetFields, whose column names are primary-key columns of objectName. It returns the
			// same DataSet it was given.
			DataSet res=new DataSet();
			OleDbConnection conn=new OleDbConnection("Provider="+ OleDBProviderName+ ";"+ConnectionString);
			conn.Open();
			try
			{
				// Opens a second connection of its own while the caller's connection in GetFields
				// is still open.
				res.Tables.Add(conn.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys ,null));
			}
			finally
			{
				conn.Close();
			}
			if(res!=null && res.Tables.Count>0 && res.Tables[0].Rows.Count>0)
			{
				// Each primary-key column found marks only the first output row with that column
				// name.
				DataRow[] rs=res.Tables[0].Select("TABLE_Name='" + objectName.Replace("'","''") + "'");
				if(rs.Length>0)
				{
					for(int i=0;i<rs.Length;i++)
					{
						DataRow[] rd=ds.Tables[0].Select("OBJECT_DETAIL_ColumnName='" + rs[i]["COLUMN_NAME"].ToString().Replace("'","''") + "'");
						if(rd.Length>0)
							rd[0]["OBJECT_FieldIsKey"]="1";
					}
					
				}
			}
			// delete and free memory
			if(res!=null)
				res.Dispose();
			// AcceptChanges commits the edits, so the rows no longer show as modified.
			ds.AcceptChanges();

			return ds;
		}

		#endregion

		#region implement
		//---------------------------------------------------------------------
		// Get_ForeignKeys
		//---------------------------------------------------------------------
		public DataSet GetForeignKeys(DataSet ds,string objectName)
		{
			// Marks each foreign-key column of objectName as "FK" in the Fields table. It appends
			// a link to that column's master table to the description, separated by <br> when a
			// description already exists.
			DataSet res=new DataSet();
			OleDbConnection conn=new OleDbConnection("Provider="+ OleDBProviderName+ ";"+ConnectionString);
			conn.Open();
			try
			{
				res.Tables.Add(conn.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys,null));
			}
			finally
			{
				conn.Close();
			}
			if(res!=null && res.Tables.Count>0 && res.Tables[0].Rows.Count>0)
			{
				// Only keys whose FK_TABLE_NAME is objectName are used; tables that reference
				// objectName are not marked here.
				DataRow[] rs=res.Tables[0].Select("FK_TABLE_Name='" + objectName.Replace("'","''") + "'");
				if(rs.Length>0)
				{
					for(int i=0;i<rs.Length;i++)
					{
						DataRow[] rd=ds.Tables[0].Select("OBJECT_DETAIL_ColumnName='" + rs[i]["FK_COLUMN_NAME"].ToString().Replace("'","''") + "'");
						if(rd.Length>0)
						{
							rd[0]["OBJECT_FieldIsKey"]="FK";
							if(rd[0]["OBJECT_FieldDescription"]!=null && rd[0]["OBJECT_FieldDescription"].ToString().Length>0)
							{
								rd[0]["OBJECT_FieldDescription"]+="<br>";
							}
							// The link target drops spaces from the master name while the link
							// text keeps them: master "Order Lines" gives href
							// "DBManual.U.OrderLines.html" and text "Order Lines".
							rd[0]["OBJECT_FieldDescription"]+="Master table: <a href=\"DBManual.U."
								+ rs[i]["PK_Table_Name"].ToString().Replace(" ","") + ".html\">"
								+ rs[i]["PK_Table_Name"]
							+ "</a>";
						}
					}
					
				}
			}
			// delete and free memory
			if(res!=null)
				res.Dispose();
			ds.AcceptChanges();

			return ds;
		}

		#endregion


	}
}
