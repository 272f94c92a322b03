// Stand-in for Microsoft.ApplicationBlocks.Data (SqlHelper), which can't be had here, nor can a
// SQL Server: only the members that this project calls. The database named by "Data Source=" is a
// SQLite stand-in (StandInDatabase.cs); the T-SQL forms that the project's queries use and SQLite
// lacks are rewritten into SQLite's own before they run (TSql below).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper
	{
		static SqlHelper()
		{
			SqliteFunction.RegisterFunction(typeof(StrFunction));
		}

		private SqlHelper()
		{
		}

		/// <summary>
		/// Runs the batch and returns each of its statements' results as its own table, in order.
		/// </summary>
		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (SqliteConnection connection = StandInDatabase.Open(connectionString))
			using (SqliteCommand command = PrepareCommand(connection, commandText, commandParameters))
			{
				DataSet result = new DataSet();
				new SqliteDataAdapter(command).Fill(result);
				return result;
			}
		}

		/// <summary>
		/// Returns the first column of the first row; integers come back as Int32, as SQL Server's COUNT does.
		/// </summary>
		public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (SqliteConnection connection = StandInDatabase.Open(connectionString))
			using (SqliteCommand command = PrepareCommand(connection, commandText, commandParameters))
			{
				object value = command.ExecuteScalar();
				return value is long ? (object)Convert.ToInt32(value) : value;
			}
		}

		private static SqliteCommand PrepareCommand(SqliteConnection connection, string commandText, SqlParameter[] commandParameters)
		{
			SqliteCommand command = connection.CreateCommand();
			command.CommandText = TSql.ToSqlite(commandText, connection);
			if (commandParameters != null)
			{
				foreach (SqlParameter parameter in commandParameters)
				{
					command.Parameters.Add(new SqliteParameter(parameter.ParameterName, parameter.Value));
				}
			}
			return command;
		}
	}

	/// <summary>
	/// T-SQL's STR(number [, length [, decimals]]): the number rounded and right-aligned in length
	/// characters (10 by default), or stars when it does not fit.
	/// </summary>
	[SqliteFunction(Name = "str", Arguments = -1, FuncType = FunctionType.Scalar)]
	internal sealed class StrFunction : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args.Length == 0 || args[0] == null || args[0] is DBNull)
			{
				return DBNull.Value;
			}
			int length = args.Length > 1 ? Convert.ToInt32(args[1]) : 10;
			int decimals = args.Length > 2 ? Convert.ToInt32(args[2]) : 0;
			string text = Math.Round(Convert.ToDouble(args[0]), decimals, MidpointRounding.AwayFromZero).ToString("F" + decimals, CultureInfo.InvariantCulture);
			return text.Length > length ? new string('*', length) : text.PadLeft(length);
		}
	}

	/// <summary>
	/// Rewrites the T-SQL forms that SQLite lacks, outside string literals and [identifiers]:
	/// string + (next to a string literal) becomes ||, "[alias] = expression" in a select list becomes
	/// "expression as [alias]", catalog.information_schema.view drops the catalog, ISNULL(check,
	/// replacement) becomes IFNULL with the replacement cast to the check column's declared type, and
	/// ::fn_listextendedproperty(...) becomes a query of the extended_properties table.
	/// </summary>
	internal static class TSql
	{
		private static readonly Regex Token = new Regex(@"'(?:[^']|'')*'|\[[^\]]*\]|[@\w]+|::|\s+|.", RegexOptions.Singleline);

		// fn_listextendedproperty(name, level0type, level0name, level1type, level1name, level2type, level2name):
		// the properties of the objects at the lowest level given; a null name matches every object there.
		private const string ExtendedProperties = "(SELECT upper(coalesce(level2type, level1type, level0type)) AS objtype, coalesce(level2name, level1name, level0name) AS objname, name, value FROM extended_properties"
			+ " WHERE ({0} IS NULL OR name = {0})"
			+ " AND ifnull(upper(level0type), '') = ifnull(upper({1}), '') AND ({2} IS NULL OR level0name = {2})"
			+ " AND ifnull(upper(level1type), '') = ifnull(upper({3}), '') AND ({4} IS NULL OR level1name = {4})"
			+ " AND ifnull(upper(level2type), '') = ifnull(upper({5}), '') AND ({6} IS NULL OR level2name = {6}))";

		internal static string ToSqlite(string sql, SqliteConnection connection)
		{
			List<string> t = new List<string>();
			foreach (Match match in Token.Matches(sql))
			{
				t.Add(match.Value);
			}
			for (int i = 0; i < t.Count; i++)
			{
				int next = Next(t, i);
				int previous = Previous(t, i);
				if (t[i] == "::" && Is(t, next, "fn_listextendedproperty") && Is(t, Next(t, next), "("))
				{
					t[i] = string.Format(ExtendedProperties, Arguments(t, Next(t, next)));
					t[next] = "";
				}
				else if (Is(t, i, "isnull") && Is(t, next, "("))
				{
					string[] args = Arguments(t, next);
					string type = DeclaredType(connection, args[0].Substring(args[0].LastIndexOf('.') + 1));
					t[i] = "ifnull(" + args[0] + ", " + (type == null ? args[1] : "CAST(" + args[1] + " AS " + type + ")") + ")";
				}
				else if (t[i] == "+" && (IsLiteral(t, previous) || IsLiteral(t, next)))
				{
					t[i] = "||";
				}
				else if (Is(t, i, "information_schema") && i >= 2 && i + 1 < t.Count && t[i - 1] == "." && t[i + 1] == "." && (i < 3 || t[i - 3] != "."))
				{
					t[i - 2] = t[i - 1] = "";
				}
				else if (t[i].StartsWith("[") && (Is(t, previous, "select") || Is(t, previous, ",")) && Is(t, next, "="))
				{
					int end = next + 1;
					for (int depth = 0; end < t.Count && !(depth == 0 && (t[end] == "," || t[end] == ")" || Is(t, end, "from"))); end++)
					{
						depth += t[end] == "(" ? 1 : t[end] == ")" ? -1 : 0;
					}
					t.Insert(end, " as " + t[i] + " ");
					t[i] = t[next] = "";
				}
			}
			return string.Concat(t);
		}

		/// <summary>
		/// The arguments of the call whose "(" is at open, split at its own commas; the tokens from
		/// open to the closing ")" are emptied.
		/// </summary>
		private static string[] Arguments(List<string> t, int open)
		{
			List<string> args = new List<string>();
			string arg = "";
			t[open] = "";
			for (int j = open + 1, depth = 0; j < t.Count && depth >= 0; j++)
			{
				depth += t[j] == "(" ? 1 : t[j] == ")" ? -1 : 0;
				if (depth < 0 || (depth == 0 && t[j] == ","))
				{
					args.Add(arg.Trim());
					arg = "";
				}
				else
				{
					arg += t[j];
				}
				t[j] = "";
			}
			return args.ToArray();
		}

		/// <summary>
		/// The declared type of a column of that name in the stand-in database, or null.
		/// </summary>
		private static string DeclaredType(SqliteConnection connection, string column)
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = "SELECT 'main', name FROM main.sqlite_master WHERE type = 'table' UNION ALL SELECT 'information_schema', name FROM information_schema.sqlite_master WHERE type = 'table'";
				DataTable tables = new DataTable();
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					tables.Load(reader);
				}
				foreach (DataRow table in tables.Rows)
				{
					command.CommandText = "PRAGMA " + table[0] + ".table_info(\"" + table[1] + "\")";
					using (SqliteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							if (string.Equals(reader["name"].ToString(), column.Trim('[', ']'), StringComparison.OrdinalIgnoreCase))
								return reader["type"].ToString();
						}
					}
				}
			}
			return null;
		}

		private static int Next(List<string> t, int i)
		{
			do i++; while (i < t.Count && t[i].Trim().Length == 0);
			return i;
		}

		private static int Previous(List<string> t, int i)
		{
			do i--; while (i >= 0 && t[i].Trim().Length == 0);
			return i;
		}

		private static bool Is(List<string> t, int i, string word)
		{
			return i >= 0 && i < t.Count && string.Equals(t[i], word, StringComparison.OrdinalIgnoreCase);
		}

		private static bool IsLiteral(List<string> t, int i)
		{
			return i >= 0 && i < t.Count && t[i].StartsWith("'");
		}
	}
}
