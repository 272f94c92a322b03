// Stand-in for the System.Data.OleDb members that this project calls: Mono has no OLE DB (its
// OleDbConnection throws NotImplementedException) and the providers are Windows-only. Compiled into
// the assemblies that use it, where it takes the place of Mono's. The database named by
// "Data Source=" is a SQLite stand-in (StandInDatabase.cs), whatever the provider; for the Jet
// provider it is an ordinary database whose schema rowsets are computed from SQLite's own schema.
// What Jet keeps in its system objects is held in two tables of the stand-in's own, which every
// rowset leaves out as Jet leaves out its MSys* system tables: MSysStoredQueries (Name, Definition)
// holds the stored queries of the Procedures rowset, and MSysDescriptions (ObjectName, ColumnName,
// Description) the descriptions of tables, views and queries (ColumnName NULL) and of columns.
// A database without them has no stored queries and no descriptions.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal sealed class OleDbException : Exception
	{
		public OleDbException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	internal static class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("00000001-0000-0000-0000-000000000000");
		public static readonly Guid Views = new Guid("00000002-0000-0000-0000-000000000000");
		public static readonly Guid Procedures = new Guid("00000003-0000-0000-0000-000000000000");
		public static readonly Guid Columns = new Guid("00000004-0000-0000-0000-000000000000");
		public static readonly Guid Indexes = new Guid("00000005-0000-0000-0000-000000000000");
		public static readonly Guid Foreign_Keys = new Guid("00000006-0000-0000-0000-000000000000");
		public static readonly Guid Primary_Keys = new Guid("00000007-0000-0000-0000-000000000000");
		public static readonly Guid Provider_Types = new Guid("00000008-0000-0000-0000-000000000000");
	}

	internal sealed class OleDbConnection : IDisposable
	{
		// Jet's type names by OLE DB type code, in the order of its Provider_Types rowset.
		private static readonly object[][] ProviderTypes = {
			new object[] { 3, "Long" }, new object[] { 5, "Double" }, new object[] { 6, "Currency" },
			new object[] { 7, "DateTime" }, new object[] { 11, "Bit" }, new object[] { 128, "LongBinary" },
			new object[] { 130, "LongText" }, new object[] { 130, "VarChar" }, new object[] { 131, "Decimal" } };

		private readonly string connectionString;
		internal SqliteConnection Database;

		public OleDbConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public void Open()
		{
			try
			{
				Database = StandInDatabase.Open(connectionString);
			}
			catch (Exception ex)
			{
				throw new OleDbException("Cannot open the database: " + ex.Message, ex);
			}
		}

		public void Close()
		{
			if (Database != null)
			{
				Database.Dispose();
				Database = null;
			}
		}

		public void Dispose()
		{
			Close();
		}

		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			DataTable rowset = new DataTable();
			if (schema == OleDbSchemaGuid.Provider_Types)
			{
				AddColumns(rowset, "DATA_TYPE", typeof(int), "TYPE_NAME", typeof(string));
				foreach (object[] type in ProviderTypes)
				{
					rowset.Rows.Add(type);
				}
				return rowset;
			}
			Dictionary<string, string> descriptions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (DataRow item in OwnTable("MSysDescriptions", "ObjectName, ColumnName, Description").Rows)
			{
				descriptions[item["ObjectName"] + "\0" + item["ColumnName"]] = item["Description"].ToString();
			}
			if (schema == OleDbSchemaGuid.Procedures)
			{
				AddColumns(rowset, "PROCEDURE_NAME", typeof(string), "PROCEDURE_DEFINITION", typeof(string), "DESCRIPTION", typeof(string));
				foreach (DataRow item in OwnTable("MSysStoredQueries", "Name, Definition").Rows)
				{
					rowset.Rows.Add(item["Name"], item["Definition"], Description(descriptions, item["Name"], null));
				}
				return rowset;
			}
			if (schema == OleDbSchemaGuid.Tables || schema == OleDbSchemaGuid.Views)
			{
				bool views = schema == OleDbSchemaGuid.Views;
				AddColumns(rowset, "TABLE_NAME", typeof(string), views ? "VIEW_DEFINITION" : "TABLE_TYPE", typeof(string), "DESCRIPTION", typeof(string));
				foreach (DataRow item in Query("SELECT name, type, sql FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite_%' AND name NOT LIKE 'MSys%' ORDER BY name").Rows)
				{
					object description = Description(descriptions, item["name"], null);
					bool isView = item["type"].ToString() == "view";
					if (!views)
						rowset.Rows.Add(item["name"], isView ? "VIEW" : "TABLE", description);
					else if (isView)
						rowset.Rows.Add(item["name"], Regex.Replace(item["sql"].ToString(), @"^CREATE\s+VIEW\s+.+?\s+AS\s+", "", RegexOptions.IgnoreCase | RegexOptions.Singleline), description);
				}
				return rowset;
			}
			if (schema == OleDbSchemaGuid.Columns)
			{
				AddColumns(rowset, "TABLE_NAME", typeof(string), "COLUMN_NAME", typeof(string), "ORDINAL_POSITION", typeof(long), "DATA_TYPE", typeof(int),
					"COLUMN_FLAGS", typeof(long), "CHARACTER_MAXIMUM_LENGTH", typeof(long), "IS_NULLABLE", typeof(bool), "DESCRIPTION", typeof(string));
			}
			else if (schema == OleDbSchemaGuid.Primary_Keys)
			{
				AddColumns(rowset, "TABLE_NAME", typeof(string), "COLUMN_NAME", typeof(string), "ORDINAL", typeof(long));
			}
			else if (schema == OleDbSchemaGuid.Indexes)
			{
				AddColumns(rowset, "TABLE_NAME", typeof(string), "INDEX_NAME", typeof(string), "PRIMARY_KEY", typeof(bool), "UNIQUE", typeof(bool), "COLUMN_NAME", typeof(string));
			}
			else if (schema == OleDbSchemaGuid.Foreign_Keys)
			{
				AddColumns(rowset, "PK_TABLE_NAME", typeof(string), "PK_COLUMN_NAME", typeof(string), "FK_TABLE_NAME", typeof(string), "FK_COLUMN_NAME", typeof(string));
			}
			foreach (DataRow item in Query("SELECT name, type FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite_%' AND name NOT LIKE 'MSys%' ORDER BY name").Rows)
			{
				string table = item["name"].ToString();
				if (schema == OleDbSchemaGuid.Columns)
				{
					foreach (DataRow column in Pragma("table_info", table).Rows)
					{
						AddColumn(rowset, table, column, Description(descriptions, table, column["name"]));
					}
				}
				else if (schema == OleDbSchemaGuid.Primary_Keys || schema == OleDbSchemaGuid.Indexes)
				{
					foreach (DataRow column in Pragma("table_info", table).Select("pk > 0", "pk"))
					{
						if (schema == OleDbSchemaGuid.Primary_Keys)
							rowset.Rows.Add(table, column["name"], column["pk"]);
						else
							rowset.Rows.Add(table, "PrimaryKey", true, true, column["name"]);
					}
					if (schema == OleDbSchemaGuid.Indexes)
					{
						foreach (DataRow index in Pragma("index_list", table).Select("origin <> 'pk'"))
						{
							foreach (DataRow column in Pragma("index_info", index["name"].ToString()).Rows)
							{
								rowset.Rows.Add(table, index["name"], false, Convert.ToInt64(index["unique"]) != 0, column["name"]);
							}
						}
					}
				}
				else if (schema == OleDbSchemaGuid.Foreign_Keys)
				{
					foreach (DataRow key in Pragma("foreign_key_list", table).Rows)
					{
						object masterColumn = key["to"];
						if (masterColumn is DBNull)
						{
							masterColumn = Pragma("table_info", key["table"].ToString()).Select("pk = 1")[0]["name"];
						}
						rowset.Rows.Add(key["table"], masterColumn, table, key["from"]);
					}
				}
			}
			return rowset;
		}

		/// <summary>
		/// One Columns row: the OLE DB type code and column flags that Jet would give the declared type.
		/// </summary>
		private static void AddColumn(DataTable rowset, string table, DataRow column, object description)
		{
			string declared = column["type"].ToString().ToUpperInvariant();
			Match size = Regex.Match(declared, @"\((\d+)");
			bool nullable = Convert.ToInt64(column["notnull"]) == 0 && Convert.ToInt64(column["pk"]) == 0;
			int type = 128;
			if (declared.Contains("INT") || declared.Contains("COUNTER")) type = 3;
			else if (declared.Contains("CHAR") || declared.Contains("TEXT") || declared.Contains("MEMO")) type = 130;
			else if (declared.Contains("REAL") || declared.Contains("FLOA") || declared.Contains("DOUB")) type = 5;
			else if (declared.Contains("MONEY") || declared.Contains("CURRENCY")) type = 6;
			else if (declared.Contains("DATE") || declared.Contains("TIME")) type = 7;
			else if (declared.Contains("BIT") || declared.Contains("BOOL") || declared.Contains("YESNO")) type = 11;
			else if (declared.Contains("DEC") || declared.Contains("NUM")) type = 131;
			bool isLong = type == 128 || (type == 130 && !size.Success);
			// DBCOLUMNFLAGS: MAYDEFER 0x2, WRITEUNKNOWN 0x8, ISFIXEDLENGTH 0x10, ISNULLABLE 0x20, MAYBENULL 0x40, ISLONG 0x80.
			long flags = 0x2 | 0x8 | 0x40 | (type != 130 && type != 128 ? 0x10 : 0) | (nullable ? 0x20 : 0) | (isLong ? 0x80 : 0);
			rowset.Rows.Add(table, column["name"], Convert.ToInt64(column["cid"]) + 1, type, flags,
				type == 130 && size.Success ? (object)long.Parse(size.Groups[1].Value) : DBNull.Value, nullable, description);
		}

		/// <summary>
		/// The description that MSysDescriptions holds for an object (column null) or one of its columns, else DBNull.
		/// </summary>
		private static object Description(Dictionary<string, string> descriptions, object objectName, object column)
		{
			string description;
			return descriptions.TryGetValue(objectName + "\0" + column, out description) ? (object)description : DBNull.Value;
		}

		private static void AddColumns(DataTable rowset, params object[] columns)
		{
			for (int i = 0; i < columns.Length; i += 2)
			{
				rowset.Columns.Add((string)columns[i], (Type)columns[i + 1]);
			}
		}

		/// <summary>
		/// The rows of one of the stand-in's own tables, none when the database has no such table.
		/// </summary>
		private DataTable OwnTable(string table, string columns)
		{
			bool exists = Query("SELECT name FROM sqlite_master WHERE type = 'table' AND name = '" + table + "'").Rows.Count > 0;
			return exists ? Query("SELECT " + columns + " FROM " + table) : new DataTable();
		}

		private DataTable Pragma(string pragma, string name)
		{
			return Query("PRAGMA " + pragma + "(\"" + name.Replace("\"", "\"\"") + "\")");
		}

		private DataTable Query(string sql)
		{
			DataTable result = new DataTable();
			using (SqliteCommand command = Database.CreateCommand())
			{
				command.CommandText = sql;
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					result.Load(reader);
				}
			}
			return result;
		}
	}

	internal sealed class OleDbCommand : IDisposable
	{
		private readonly SqliteCommand command;

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			command = connection.Database.CreateCommand();
			command.CommandText = commandText;
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(command.ExecuteReader());
		}

		public void Dispose()
		{
			command.Dispose();
		}
	}

	internal sealed class OleDbDataReader
	{
		private readonly SqliteDataReader reader;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			this.reader = reader;
		}

		public DataTable GetSchemaTable()
		{
			return reader.GetSchemaTable();
		}

		public void Close()
		{
			reader.Close();
		}
	}
}
