// Stand-in for Oracle.DataAccess.Client (Oracle's data provider), which can't be had here, nor can
// an Oracle server: only the members that this project calls. The database named by "Data Source="
// is a SQLite stand-in holding the dictionary views (StandInDatabase.cs). :name parameters bind by
// name, DECODE is supplied, and numbers come back from ExecuteScalar as decimal, as Oracle's NUMBER does.
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Oracle.DataAccess.Client
{
	public sealed class OracleConnection : IDisposable
	{
		private readonly string connectionString;
		internal SqliteConnection Database;

		static OracleConnection()
		{
			SqliteFunction.RegisterFunction(typeof(DecodeFunction));
		}

		public OracleConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public void Open()
		{
			Database = StandInDatabase.Open(connectionString);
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
	}

	public sealed class OracleParameter
	{
		public OracleParameter(string parameterName, object value)
		{
			ParameterName = parameterName;
			Value = value;
		}

		public string ParameterName { get; set; }

		public object Value { get; set; }
	}

	public sealed class OracleParameterCollection : List<OracleParameter>
	{
	}

	public sealed class OracleCommand : IDisposable
	{
		private readonly string commandText;
		private readonly OracleConnection connection;
		private readonly OracleParameterCollection parameters = new OracleParameterCollection();

		public OracleCommand(string commandText, OracleConnection connection)
		{
			this.commandText = commandText;
			this.connection = connection;
		}

		/// <summary>
		/// The stand-in binds every parameter by its name, which is what the callers ask for.
		/// </summary>
		public bool BindByName { get; set; }

		public OracleParameterCollection Parameters
		{
			get { return parameters; }
		}

		public object ExecuteScalar()
		{
			using (SqliteCommand command = Prepare())
			{
				object value = command.ExecuteScalar();
				return value is long || value is double ? Convert.ToDecimal(value) : value;
			}
		}

		internal SqliteCommand Prepare()
		{
			SqliteCommand command = connection.Database.CreateCommand();
			command.CommandText = commandText;
			foreach (OracleParameter parameter in parameters)
			{
				// A name used twice in the statement binds once.
				if (!command.Parameters.Contains(":" + parameter.ParameterName))
				{
					command.Parameters.Add(new SqliteParameter(":" + parameter.ParameterName, parameter.Value));
				}
			}
			return command;
		}

		public void Dispose()
		{
		}
	}

	public sealed class OracleDataAdapter
	{
		private readonly OracleCommand selectCommand;

		public OracleDataAdapter(OracleCommand selectCommand)
		{
			this.selectCommand = selectCommand;
		}

		public int Fill(DataSet dataSet)
		{
			using (SqliteCommand command = selectCommand.Prepare())
			{
				return new SqliteDataAdapter(command).Fill(dataSet);
			}
		}
	}

	/// <summary>
	/// DECODE(expression, search, result [, search, result]... [, default]): the result of the first
	/// search equal to the expression, else the default or null.
	/// </summary>
	[SqliteFunction(Name = "decode", Arguments = -1, FuncType = FunctionType.Scalar)]
	internal sealed class DecodeFunction : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			for (int i = 1; i + 1 < args.Length; i += 2)
			{
				if (object.Equals(args[0], args[i]))
				{
					return args[i + 1];
				}
			}
			return args.Length % 2 == 0 ? args[args.Length - 1] : DBNull.Value;
		}
	}
}
