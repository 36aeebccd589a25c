// Stand-in for the maker's framework (Welririx.Core.Business): the business object base and
// its data provider, one SQLite connection named by the HITSDatabase setting.
namespace Welririx.Core.Business
{
	using Welririx.Core.AccessControl;

	public class BusinessObject
	{
		public IAccessUserBase CurrentUser { get; set; }

		public virtual object PrimaryKey { get; set; }

		public virtual Result LoadByKey()
		{
			return Result.NoDataFound;
		}

		public DataStore.DataProvider GetProvider()
		{
			return DataStore.DataProvider.Current;
		}
	}
}

namespace Welririx.Core.Business.DataStore
{
	using System;
	using System.Configuration;
	using System.IO;
	using Mono.Data.Sqlite;

	public class DataProvider
	{
		private static DataProvider m_Current;
		private readonly SqliteConnection m_Connection;
		private SqliteTransaction m_Transaction;

		private DataProvider(string path)
		{
			m_Connection = new SqliteConnection("Data Source=" + path);
			m_Connection.Open();
		}

		/// <summary>The database file; by default the HITSDatabase setting, relative to the application.</summary>
		public static string DatabasePath { get; set; }

		public static DataProvider Current
		{
			get
			{
				if (m_Current == null)
				{
					string path = DatabasePath ?? ConfigurationManager.AppSettings["HITSDatabase"];
					m_Current = new DataProvider(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
				}
				return m_Current;
			}
		}

		/// <summary>A command whose values are the parameters @p0, @p1, ...</summary>
		public SqliteCommand CreateCommand(string sql, params object[] values)
		{
			SqliteCommand command = m_Connection.CreateCommand();
			command.CommandText = sql;
			command.Transaction = m_Transaction;
			for (int i = 0; i < values.Length; i++)
				command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
			return command;
		}

		public Result BeginTransaction()
		{
			m_Transaction = m_Connection.BeginTransaction();
			return Result.Success;
		}

		public Result Commit()
		{
			if (m_Transaction != null)
				m_Transaction.Commit();
			m_Transaction = null;
			return Result.Success;
		}

		public Result Rollback()
		{
			if (m_Transaction != null)
				m_Transaction.Rollback();
			m_Transaction = null;
			return Result.Success;
		}
	}
}
