namespace Welririx.HITS.Tests
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using Mono.Data.Sqlite;

	/// <summary>Runs the program as a user does, on a copy of the web application with a fresh database.</summary>
	public static class HostSession
	{
		public static readonly string Source = FindSource();
		public static readonly string Root = Path.Combine(Path.GetTempPath(), "hits-tests-root");

		private static string FindSource()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "src", "HITS.sql")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return Path.Combine(dir, "src");
		}

		/// <summary>Copies the pages, settings and build output once a run.</summary>
		static HostSession()
		{
			Directory.CreateDirectory(Path.Combine(Root, "bin"));
			foreach (string file in Directory.GetFiles(Source))
				if (file.EndsWith(".aspx") || file.EndsWith(".ascx") || file.EndsWith(".config"))
					File.Copy(file, Path.Combine(Root, Path.GetFileName(file)), true);
			foreach (string file in Directory.GetFiles(Path.Combine(Source, "bin")))
				File.Copy(file, Path.Combine(Root, "bin", Path.GetFileName(file)), true);
		}

		/// <summary>Makes a new database from the schema, with the given rows.</summary>
		public static void FreshDatabase(params string[] statements)
		{
			File.Delete(Path.Combine(Root, "HITS.db"));
			Execute(File.ReadAllText(Path.Combine(Source, "HITS.sql")) + string.Join(";", statements));
		}

		public static string Run(string employeeId, params string[] commands)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(Root, "bin", "Welririx.exe") + " " + employeeId)
			{
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
			};
			using (Process process = Process.Start(start))
			{
				process.StandardInput.Write(string.Join("\n", commands) + "\n");
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		public static void Execute(string sql)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Root, "HITS.db")))
			{
				connection.Open();
				using (SqliteCommand command = new SqliteCommand(sql, connection))
					command.ExecuteNonQuery();
			}
		}

		/// <summary>The rows of a query, each as its values joined by '|', the rows joined by ';'.</summary>
		public static string Query(string sql)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Root, "HITS.db")))
			{
				connection.Open();
				using (SqliteCommand command = new SqliteCommand(sql, connection))
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					string rows = "";
					while (reader.Read())
					{
						object[] values = new object[reader.FieldCount];
						reader.GetValues(values);
						rows += (rows == "" ? "" : ";") + string.Join("|", values);
					}
					return rows;
				}
			}
		}
	}
}
