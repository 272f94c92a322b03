using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.ApplicationBlocks.Data;

namespace DBManual.Base
{
	public class BaseObject
	{
		private string _type;
		private string _name;
		private string _connectionString;


		public string Type{
			get{return _type;}
			set{_type=value;}
		}

		public string Name{
			get{return _name;}
			set{_name=value;}
		}

		public string ConnectionString{
			get{return _connectionString;}
			set{_connectionString=value;}
		}


		public BaseObject()
		{
			//Initilise the values to unassigned string.
			Type="";
			Name="";
			ConnectionString="";
		}

		public BaseObject(string type,string objectName,string connectionString)
		{						
			Type=type;
			Name=objectName;
			ConnectionString=connectionString;
		}

		//Return the object description (Set via the sql server properties dialog and hence stored within the database
		//using the sysproperties system table).
		public string GetDescription()
		{		
			string objectQuery="select sysproperties.value as Description ";
				objectQuery=objectQuery+"from sysobjects left join sysproperties on (sysobjects.id=sysproperties.id and smallid=0)";		
				objectQuery=objectQuery+"where sysobjects.name=@name";
			// The name is passed as a parameter, so quotes in an object name cannot change the
			// query.
			DataSet oResult= SqlHelper.ExecuteDataset(ConnectionString,CommandType.Text,objectQuery,new SqlParameter("@name",Name));

			//Return the first item in the dataset.
			DataTable metaData = oResult.Tables[0];
			// The left join gives a row for each object with that name, with a null Description
			// when it has no property; that null becomes an empty string through ToString.
			if (metaData!=null && metaData.Rows.Count>0)
			{
				return metaData.Rows[0]["Description"].ToString();
			}
			else
				return "";
		}


		
		//Return the object fields for a specific object.
		public DataSet GetFields()
		{					
			string objectQuery="select sysobjects.name as [OBJECT_Name], syscolumns.name as [OBJECT_DETAIL_ColumnName],"; 														  
				objectQuery=objectQuery+"  systypes.name as [OBJECT_FieldType],";
				objectQuery=objectQuery+" str(syscolumns.length) as [OBJECT_FieldLenght], cast(sysproperties.value as nvarchar(4000)) as [OBJECT_FieldDescription],";
				objectQuery=objectQuery+" cast(syscolumns.colstat as nchar) as [OBJECT_FieldIsKey]";
				objectQuery=objectQuery+" from ((sysobjects inner join syscolumns on sysobjects.ID = syscolumns.ID)";
				// The type is matched on xusertype, which names one type row, where several (such as
				// nvarchar and sysname) share an xtype.
				objectQuery=objectQuery+" inner join systypes on systypes.xusertype=syscolumns.xusertype)";
				// The column description is matched on the column order number, so each column
				// gets the property stored for its position.
				objectQuery=objectQuery+" left join sysproperties on (sysproperties.id=syscolumns.id and sysproperties.smallid  = syscolumns.colorder)";
				objectQuery=objectQuery+" where sysobjects.name=@name";
				objectQuery=objectQuery+" order by syscolumns.colid";

			return SqlHelper.ExecuteDataset(ConnectionString,CommandType.Text,objectQuery,new SqlParameter("@name",Name));
		}
	

		//Retrieve object comments.
		public string GetComment()
		{
			// Long definitions span several syscomments rows, which are joined in their colid order.
			string sql = "select syscomments.text from  syscomments inner join sysobjects on sysobjects.ID = syscomments.ID WHERE name=@name order by syscomments.colid" ;

			DataSet oResult= SqlHelper.ExecuteDataset(ConnectionString,CommandType.Text,sql,new SqlParameter("@name",Name));
			DataTable comments = oResult.Tables[0];
			if (comments!=null && comments.Rows.Count>0)
			{
				string text="";
				foreach (DataRow comment in comments.Rows)
				{
					text=text+comment["text"].ToString();
				}
				return text;
			}
			else
				return "";
		}
	}
}
