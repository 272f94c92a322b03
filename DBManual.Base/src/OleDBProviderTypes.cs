/*
 * OLE DB provider names; the database subclasses assign the same literals directly.
 */
using System;

namespace DBManual.Base
{
	//Database_OLEDBProvider Type Struct.
	public struct OleDBProviderTypes {
		public const string SQLServer="MSSQL";
		public const string Oracle="msdaora";
	}

}
