/*
 * The field names, not their values, become the provider drop-down choices.
 */
namespace DBManual.Base
{
    //DatabaseTypes Struct.
    public struct DatabaseTypes {
		public const string SQLServer="SQL Server";
		public const string Oracle="Oracle";
	}
}
