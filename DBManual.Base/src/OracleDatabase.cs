/*
 * Oracle variant that sets the msdaora OLE DB provider for TestDatabase; its object listing
 * returns null for every type.
 */
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace DBManual.Base
{
	public class OracleDatabase:BaseDatabase
	{
		public OracleDatabase()
		{	
			OleDBProviderName="msdaora";
		}					

		#region Abstract Implementation
		public override void testAbsctraction()
		{
		}


		public override DataSet GetDatabaseObjects(string type)
		{
               return null;
		}
		#endregion		
	}
}
