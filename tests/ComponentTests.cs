/*
 * Checks the HITS business components against a fresh SQLite database built from HITS.sql. The
 * static constructor runs before the first test and gives all three tests one shared database. The
 * tests cover three areas: numbering and reloading service requests with their dirty tracking; how
 * adding, updating and deleting inspection logs move the request's last-received inspection key;
 * and loading a release-note link before it is linked, after it is linked and after it is deleted.
 */
namespace Welririx.HITS.Tests
{
	using System;
	using System.IO;
	using Mono.Data.Sqlite;
	using Welririx.Core.AccessControl;
	using Welririx.Core.Business.DataStore;
	using Welririx.HITS.CustomerService;
	using Xunit;

	/// <summary>The business components' rules that the jobs rest on, on a database of their own.</summary>
	public class ComponentTests
	{
		static ComponentTests()
		{
			string path = Path.Combine(Path.GetTempPath(), "hits-components.db");
			// The old file is removed so that the script runs on an empty database each run.
			// File.Delete does nothing when the file is absent.
			File.Delete(path);
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + path))
			{
				connection.Open();
				new SqliteCommand(File.ReadAllText(Path.Combine(HostSession.Source, "HITS.sql")), connection).ExecuteNonQuery();
			}
			DataProvider.DatabasePath = path;
		}

		private static HITSServiceRequest NewRequest()
		{
			HITSServiceRequest request = new HITSServiceRequest { TakenBy = new Employee { EmployeeID = "E200" }, Comments = "Printer jams" };
			Assert.True(request.CreatePT().IsSuccess);
			return request;
		}

		private static object LastReceived(int request)
		{
			// SQLite hands integers back as long, so the assertions compare against long values,
			// and a cleared column comes back as DBNull.
			return DataProvider.Current.CreateCommand("SELECT LSTRECINSP FROM HITSServiceRequest WHERE ServiceRequestNumber = @p0", request).ExecuteScalar();
		}

		[Fact]
		public void CreatePTNumbersTheRequestAndLoadByKeyReadsItBack()
		{
			HITSServiceRequest first = NewRequest();
			HITSServiceRequest second = NewRequest();
			HITSServiceRequest loaded = new HITSServiceRequest { ServiceRequestNumber = second.ServiceRequestNumber };

			// Requests created one after another get consecutive numbers.
			Assert.Equal(first.ServiceRequestNumber + 1, second.ServiceRequestNumber);
			Assert.False(loaded.LoadByKey().IsNoDataFound);
			Assert.Equal("Sam Engel SE Printer jams", loaded.TakenBy.Name + " " + loaded.TakenBy.Department.Code + " " + loaded.Comments);
			Assert.False(loaded.IsDirty());
			loaded.FixedBy.EmployeeID = "E201";
			// Changing only the key of a nested employee marks the loaded request dirty.
			Assert.True(loaded.IsDirty());
			Assert.True(new HITSServiceRequest { ServiceRequestNumber = 999 }.LoadByKey().IsNoDataFound);
		}

		[Fact]
		public void SavingAndDeletingLogsKeepTheLastReceivedKey()
		{
			int request = NewRequest().ServiceRequestNumber;
			InspectionLog log = new InspectionLog();
			log.ServiceRequestNumber.ServiceRequestNumber = request;
			log.InspectionType.Code = "RECD";
			Assert.True(log.AddLog().IsSuccess);
			int firstKey = log.CustomerInspectionKey;
			Assert.Equal((long)firstKey, LastReceived(request));

			// Adding the same log object again makes a second RECD row. For example, if the first
			// key is 7, the second AddLog gives 8 and LSTRECINSP becomes 8.
			Assert.True(log.AddLog().IsSuccess);
			Assert.Equal((long)firstKey + 1, LastReceived(request));

			log.InspectionType.Code = "TEST";
			Assert.True(log.UpdateLog().IsSuccess);
			// Once key 8 is retyped TEST, only key 7 is a received log, so LSTRECINSP falls back
			// to 7.
			Assert.Equal((long)firstKey, LastReceived(request));

			InspectionLog first = new InspectionLog { CustomerInspectionKey = firstKey };
			Assert.False(first.LoadByKey().IsNoDataFound);
			Assert.True(first.DeleteLog().IsSuccess);
			// Deleting key 7 leaves no received log, so the column is cleared.
			Assert.Equal(DBNull.Value, LastReceived(request));
		}

		[Fact]
		public void ReleaseNoteLinkLoadsNoDataFoundUntilLinked()
		{
			ServReqRelNote link = new ServReqRelNote();
			link.ServiceRequestNumber.ServiceRequestNumber = NewRequest().ServiceRequestNumber;
			link.ReleaseNoteKey.ReleaseNoteKey = 3;
			Assert.True(link.Load().IsNoDataFound);

			Assert.True(link.AddReleaseNote().IsSuccess);
			Assert.False(link.Load().IsNoDataFound);

			Assert.True(link.DeleteReleaseNote().IsSuccess);
			Assert.True(link.Load().IsNoDataFound);
		}
	}
}
