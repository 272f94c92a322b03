using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.ComponentModel;
using Microsoft.ApplicationBlocks.Data;

namespace DBManual.Base
{
	/// <summary>
	/// SQL Server Database Class: Derived from the BaseDatabase abstract class
	/// </summary>
	public class SQLServerDatabase:BaseDatabase
	{
		public SQLServerDatabase()
		{
			// This name goes into the PROVIDER part of the OLE DB connection string in
			// TestDatabase.
			OleDBProviderName="MSSQL";
		}			

		#region Abstract Implementation
		//Method is required to be overidden by inheriting classes but not used in this
		public override void testAbsctraction()
		{
		}

		//Return  a dataset with the specfied object type
		public override DataSet GetDatabaseObjects(string type)
		{	
			//if type parameter is null or is empty return null
			if (type!=null && type.Length>0)
			{
				// The comparison is ordinal-style and case-sensitive, so only an uppercase "P"
				// gets the extra filter.
				const string storedProcedure= "P";        //Stored procedure
				
				string sql="select name as [OBJECT_Name] FROM sysobjects as [DatabaseObjects]";
					sql=sql+" where xtype=@type";					

				//-------------------------------------------------					
				/* Only return user stored procs excluding 
				* system stored procs that are of the type 'P'
				*/
				if (type.CompareTo(storedProcedure)==0)	
				{
					// Category 0 keeps user procedures and drops the system ones that share xtype
					// 'P'.
					sql=sql+" AND Category=0";
				}
				//-------------------------------------------------

				sql=sql+" ORDER BY name";				
				// The type goes in as a parameter; a null or empty type returns null instead of an
				// empty DataSet.
				return SqlHelper.ExecuteDataset(ConnectionString,CommandType.Text,sql,new SqlParameter("@type",type));
			}
			else
				return null;			
		}
		#endregion	
	}
}
