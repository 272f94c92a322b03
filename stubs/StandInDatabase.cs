// Stand-in, shared by the replacements in stubs/ (SqlHelper, Oracle.DataAccess.Client, System.Data.OleDb):
// opens the database named by "Data Source=" in a connection string. A stand-in database is a text
// SQL script; it is run into a new in-memory SQLite database (Mono.Data.Sqlite), beside an attached
// schema named information_schema for the catalog views that SQL Server keeps there.
using System;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

internal static class StandInDatabase
{
	internal static SqliteConnection Open(string connectionString)
	{
		DbConnectionStringBuilder settings = new DbConnectionStringBuilder();
		settings.ConnectionString = connectionString;
		object dataSource;
		if (!settings.TryGetValue("Data Source", out dataSource) || dataSource.ToString().Length == 0)
		{
			throw new ArgumentException("The connection string names no Data Source.");
		}
		string script = File.ReadAllText(dataSource.ToString());
		SqliteConnection connection = new SqliteConnection("Data Source=:memory:");
		connection.Open();
		try
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = "ATTACH DATABASE ':memory:' AS information_schema;" + script;
				command.ExecuteNonQuery();
			}
		}
		catch
		{
			connection.Dispose();
			throw;
		}
		return connection;
	}
}
