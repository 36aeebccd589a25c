/*
 * Drives the lookup applet through the host's command script, then checks which requests each
 * search lists and what the lookup's actions write. Each test rebuilds the database from the
 * schema with the shared request rows and runs one host process. It then reads the echoed output
 * back with Shown or queries the tables directly. Expected arrays follow the order in which
 * searches were clicked.
 */
namespace Welririx.HITS.Tests
{
	using System.Linq;
	using System.Text.RegularExpressions;
	using Xunit;

	/// <summary>The lookup, its actions on the selected requests and the release-note popup, through the host's commands.</summary>
	public class LookUpJobTests
	{
		/// <summary>
		/// Request 1 is fixed and resolved with error E42. Requests 2 and 3 are neither, and
		/// request 3's NULL resolved flag counts as not resolved below. Requests 1 and 3 are taken
		/// by E100.
		/// </summary>
		private const string m_REQUESTS = "INSERT INTO HITSServiceRequest (ServiceRequestNumber, TakenBy, Comments, ResolutionNotes, ErrorCode, IsFixed, IsResolved)"
			+ " VALUES (1, 'E100', 'Printer jams', '', 'E42', 'Y', 'Y'), (2, 'E101', 'Slow network', 'jam cleared', NULL, 'N', 'N'), (3, 'E100', 'Tray broken', '', NULL, 'N', NULL)";
		/// <summary>
		/// Opens the lookup and runs a search with the default fields, which lists every request.
		/// </summary>
		private static readonly string[] m_SEARCH_ALL = { "open PTLookUpApplet", "click PerformSearch" };

		/// <summary>The request numbers each search listed, in order.</summary>
		private static string[] Shown(string output)
		{
			// Text before the first search echo is dropped, and each part runs up to the next
			// echo, so part i holds search i's grid. A row printed as "[1] 3 | ..." adds 3, and a
			// search with no rows gives "".
			return output.Split(new[] { "> click PerformSearch" }, System.StringSplitOptions.None).Skip(1)
				.Select(part => string.Join(",", Regex.Matches(part, @"\[\d+\] (\d+) ").Cast<Match>().Select(m => m.Groups[1].Value)))
				.ToArray();
		}

		[Fact]
		public void LookUpFiltersOnFixedResolvedAndCommentText()
		{
			// The inspection log belongs to request 3, and its comment holds 'jam'.
			HostSession.FreshDatabase(m_REQUESTS, "INSERT INTO InspectionLog VALUES (1, 3, 'INSP', 'E200', NULL, 'N', 'paper jam')");
			// Traced against the rows: fixed Y gives 1, adding resolved N gives none, fixed B with
			// resolved N gives 2,3, and resolved Y gives 1. 'jam' without the contains box matches
			// nothing. With that box it matches 2 by its resolution notes and 3 by its inspection
			// comment, and the caller box then matches 1 by its comments. The error box with E42
			// gives 1.
			string output = HostSession.Run("E100", "open PTLookUpApplet", "value SearchCombo_ddbResolved B",
				"value SearchCombo_ddbFixed Y", "click PerformSearch", "value SearchCombo_ddbResolved N", "click PerformSearch",
				"value SearchCombo_ddbFixed B", "value SearchCombo_ddbResolved N", "click PerformSearch",
				"value SearchCombo_ddbResolved Y", "click PerformSearch",
				"value SearchCombo_ddbResolved B", "value SearchEdit_ebComments jam", "value SearchCheck_cbInsp true", "value SearchCheck_cbRes true", "click PerformSearch",
				"value SearchCheck_cbContains true", "click PerformSearch",
				"value SearchCheck_cbInsp false", "value SearchCheck_cbRes false", "value SearchCheck_cbCaller true", "click PerformSearch",
				"value SearchCheck_cbContains false", "value SearchCheck_cbError true", "value SearchEdit_ebComments E42", "click PerformSearch");

			Assert.Equal(new[] { "1", "", "2,3", "1", "", "2,3", "1", "1" }, Shown(output));
		}

		[Fact]
		public void BareSearchListsEveryRequestAndEachSearchFieldKeepsItsRows()
		{
			// Fixed dates fall on days 05, 06 and 07 for requests 1 to 3, so the range below keeps
			// 1 and 2.
			HostSession.FreshDatabase(m_REQUESTS, "UPDATE HITSServiceRequest SET FixedDateTime = '2026-03-0' || (ServiceRequestNumber + 4) || ' 16:30:00'");
			// A value command with no value clears EBTakenBy, so the range search is not also
			// limited to E100.
			string output = HostSession.Run("E100", "open PTLookUpApplet", "click PerformSearch", "value SearchEdit_EBTakenBy E100", "click PerformSearch",
				"value SearchEdit_EBTakenBy", "value SearchRange_srFixedDate 2026-03-05..2026-03-06", "click PerformSearch");

			Assert.Contains("  SearchCombo_ddbFixed: B\n  SearchCombo_ddbReceived: \n  SearchCombo_ddbResolved: B\n", output);
			Assert.Equal(new[] { "1,2,3", "1,3", "1,2" }, Shown(output));
		}

		[Fact]
		public void ReceivedFilterKeepsRequestsByTheReceiversDepartment()
		{
			// Request 4 has FixedBy E100 but no receive log, while 1 to 3 each point LSTRECINSP at
			// their own RECD log. QA keeping only 1 shows that the filter follows the logged
			// receiver, not FixedBy.
			HostSession.FreshDatabase(m_REQUESTS, "INSERT INTO HITSServiceRequest (ServiceRequestNumber, FixedBy) VALUES (4, 'E100')",
				"INSERT INTO InspectionLog VALUES (1, 1, 'RECD', 'E100', NULL, 'N', ''), (2, 2, 'RECD', 'E200', NULL, 'N', ''), (3, 3, 'RECD', 'E300', NULL, 'N', '')",
				"UPDATE HITSServiceRequest SET LSTRECINSP = ServiceRequestNumber WHERE ServiceRequestNumber < 4");
			string output = HostSession.Run("E100", m_SEARCH_ALL.Concat(new[] {
				"value SearchCombo_ddbReceived QA", "click PerformSearch", "value SearchCombo_ddbReceived SE", "click PerformSearch",
				"value SearchCombo_ddbReceived Not", "click PerformSearch", "value SearchCombo_ddbReceived All", "click PerformSearch" }).ToArray());

			Assert.Equal(new[] { "1,2,3,4", "1", "2", "3", "1,2,3,4" }, Shown(output));
			string all = output.Substring(output.LastIndexOf("> click"));
			Assert.Contains("| 1 | Ann Quill\n", all);
			Assert.Contains("| 2 | Sam Engel\n", all);
			Assert.Contains("| 3 | Pat Works\n", all);
			// Request 4, with no receive log, ends the All list with empty receiver columns.
			Assert.EndsWith("|  | \n", all);
		}

		[Fact]
		public void ReceiveLogsTheSelectedRequestsOnlyOnceSomethingIsSelected()
		{
			HostSession.FreshDatabase(m_REQUESTS);
			// Rows 0 and 2 of the bare search are requests 1 and 3, and both are logged under the
			// running employee E200.
			string output = HostSession.Run("E200", m_SEARCH_ALL.Concat(new[] { "click OnReceiveTo", "select Grid1 0 2", "click OnReceiveTo" }).ToArray());

			Assert.Contains("> click OnReceiveTo\nmessage: Select at least one service request first.", output);
			Assert.Contains("message: The selected service requests were received.", output);
			Assert.Equal("1|RECD|E200|N;3|RECD|E200|N", HostSession.Query("SELECT ServiceRequestNumber, InspectionType, InspectedBy, ShowInspectionNote FROM InspectionLog"));
		}

		[Fact]
		public void AssignReceiveAndAssignAndInspectLogTheSelectedRequests()
		{
			HostSession.FreshDatabase(m_REQUESTS);
			string output = HostSession.Run("E200", m_SEARCH_ALL.Concat(new[] {
				"select Grid1 0", "click OnAssignTo", "value EBInspectedBy E201", "click UpdateInspectionLog",
				"select Grid1 1 2", "click OnReceiveAssignTo", "value EBInspectedBy E101", "value EBInspectionType ASGN", "click UpdateInspectionLog",
				"select Grid1 2", "click OnInspectTo", "value EBInspectedBy E100", "value EBInspectionType INSP", "value CBShowInspectionNote true", "click UpdateInspectionLog" }).ToArray());

			Assert.Contains("view PTServiceRequestAction.aspx: ProblemTrackingApplet\n  Label1: Log an inspection on the selected requests\n  EBInspectionType: RECD", output);
			Assert.Contains("message: The selected service requests were assigned.", output);
			Assert.Contains("message: The selected service requests were received and assigned.", output);
			Assert.Contains("message: The selected service requests were inspected.", output);
			// Receive-and-assign writes two logs per request: RECD under the running employee,
			// then the entered type under the entered employee. Only request 3 gets INSP, so the
			// earlier selection of rows 1 and 2 is not kept.
			Assert.Equal("1|RECD|E201|N;2|RECD|E200|N;2|ASGN|E101|N;3|RECD|E200|N;3|ASGN|E101|N;3|INSP|E100|Y",
				HostSession.Query("SELECT ServiceRequestNumber, InspectionType, InspectedBy, ShowInspectionNote FROM InspectionLog ORDER BY ServiceRequestNumber, CustomerInspectionKey"));
		}

		[Fact]
		public void FixInspLogSearchColRebuildsTheLastReceivedColumn()
		{
			HostSession.FreshDatabase(m_REQUESTS, "INSERT INTO InspectionLog VALUES (1, 1, 'RECD', 'E100', NULL, 'N', ''), (2, 1, 'RECD', 'E200', NULL, 'N', ''), (3, 2, 'RECD', 'E200', NULL, 'N', ''), (4, 2, 'INSP', 'E200', NULL, 'N', '')");
			HostSession.Run("E100", "open PTLookUpApplet", "click FixInspLogSearchCol");

			// Request 1's newest RECD is log 2, and request 2's is log 3 because INSP log 4 is
			// skipped. Request 3 has none, so its column stays empty.
			Assert.Equal("1|2;2|3;3|", HostSession.Query("SELECT ServiceRequestNumber, LSTRECINSP FROM HITSServiceRequest"));
		}

		[Fact]
		public void ReleaseNotePopUpListsOwnNotesAndLinksTheSelectedOnes()
		{
			HostSession.FreshDatabase(m_REQUESTS, "INSERT INTO ServReqRelNote VALUES (1, 1)");
			string output = HostSession.Run("E200", "open PTInfoViewerApplet 1", "click ReleaseNotePopUp",
				"value SearchEdit_EBReleaseNoteBy E201", "click PerformSearch",
				"value SearchEdit_EBReleaseNoteBy E200", "click PerformSearch", "select Grid1 0 1", "close", "show");

			Assert.Contains("view PTReleaseNote.ascx\n  SearchEdit_EBReleaseNoteBy: \n  grid Grid1: 2 rows", output);
			Assert.Contains("> click PerformSearch\n  grid Grid1: 0 rows", output);
			Assert.Contains("message: The release notes were linked to the service request.", output);
			Assert.Contains("grid Grid1: 2 rows", output.Substring(output.LastIndexOf("> show")));
			// Selecting both listed rows leaves one link each to notes 1 and 2, so the existing
			// link to note 1 is not added again.
			Assert.Equal("1|1;1|2", HostSession.Query("SELECT * FROM ServReqRelNote ORDER BY ReleaseNoteKey"));
		}
	}
}
