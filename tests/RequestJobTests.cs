/*
 * Drives the request form and the info viewer through the host's command script, then checks the
 * echoed views and the rows the jobs leave behind. Each test rebuilds the schema with the shared
 * requests, runs one host process and reads the tables back with HostSession.Query. Parallel runs
 * are turned off for the assembly because every test deletes and rewrites one database file under
 * one shared root, so two tests at once would see each other's rows.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.HITS.Tests
{
	using Xunit;

	/// <summary>Creating a request, and the info viewer's jobs, through the host's commands.</summary>
	public class RequestJobTests
	{
		/// <summary>
		/// Request 3 has request 1 as its parent, which is why the viewer for request 1 lists it in
		/// the child grid.
		/// </summary>
		private const string m_REQUESTS = "INSERT INTO HITSServiceRequest (ServiceRequestNumber, Agency, TakenBy, Problem, Comments, IsFixed, IsResolved, ParentServiceRequest)"
			+ " VALUES (1, 1, 'E100', 'TBD', 'Printer jams', 'N', 'N', NULL), (2, 1, 'E101', 'NET', 'Slow network', 'N', 'N', NULL), (3, 1, 'E100', 'TBD', 'Tray broken', 'N', 'N', 1)";
		/// <summary>
		/// Points LSTRECINSP at the new log, as the application does when a receive is logged.
		/// </summary>
		private const string m_LOG = "INSERT INTO InspectionLog VALUES (1, 1, 'RECD', 'E200', '2026-12-01 09:00:00', 'N', 'Got it'); UPDATE HITSServiceRequest SET LSTRECINSP = 1 WHERE ServiceRequestNumber = 1";

		[Fact]
		public void CreateRequestShowsPostSubmitPageAndOpensInViewer()
		{
			HostSession.FreshDatabase();
			// Comments with angle brackets show escaped on the summary page but are stored as
			// typed. Problem, source and agency are not entered, so they come out as TBD, QA and
			// 1.
			string output = HostSession.Run("E100", "open ProblemTrackingApplet", "value EBPriority HIGH",
				"value HTMLCComments Printer jams <tray 2>", "click SaveHitsServiceRequest", "click OpenInfoviewer", "close", "click RestartProcess");

			Assert.Contains("view PostSubmitHitsSR.aspx", output);
			Assert.Contains("lbServReqNo: 1\n", output);
			Assert.Contains("lbMessage: was successfully created.", output);
			Assert.Contains("<B>Priority: </B> HIGH<BR>", output);
			Assert.Contains("<B>Comments: </B> Printer jams &lt;tray 2&gt;<BR>", output);
			Assert.Contains("view PTInfoViewer.aspx: HITS Service Request InfoViewer", output);
			Assert.Contains("EBServiceRequestNumber: 1\n", output);
			// Reads only from the restart on, so the defaults checked are those of the reopened
			// form.
			Assert.Contains("view ProblemTracking.aspx: ProblemTrackingApplet\n  EBAgency: 1\n  EBTakenBy: E100", output.Substring(output.IndexOf("> click RestartProcess")));
			Assert.Equal("1|E100|TBD|HIGH|QA|Printer jams <tray 2>", HostSession.Query("SELECT Agency, TakenBy, Problem, Priority, HITSSource, Comments FROM HITSServiceRequest"));
		}

		[Fact]
		public void ViewerShowsRequestWithItsGridsAndMovesBetweenKeys()
		{
			HostSession.FreshDatabase(m_REQUESTS, m_LOG, "INSERT INTO ServReqRelNote VALUES (1, 2)");
			string output = HostSession.Run("E200", "open PTInfoViewerApplet 1 2", "next", "previous");

			// Each command echo starts with '>', so views 1 to 3 hold the output of open, next and
			// previous. This holds only while no view text contains '>'.
			string[] views = output.Split('>');
			Assert.Contains("EBServiceRequestNumber: 1\n", views[1]);
			// The log grid shows the inspector's name in place of the id E200.
			Assert.Contains("[0] 1 | RECD | Sam Engel | 2026-12-01 09:00:00 | Got it", views[1]);
			Assert.Contains("[0] 2 | Report totals corrected", views[1]);
			Assert.Contains("[0] 3 | TBD | Tray broken", views[1]);
			Assert.Contains("EBServiceRequestNumber: 2\n", views[2]);
			Assert.Contains("HTMLCComments: Slow network", views[2]);
			Assert.Contains("EBServiceRequestNumber: 1\n", views[3]);
		}

		[Fact]
		public void SaveMarksFixedAndResolvedOnlyWithTheirDates()
		{
			HostSession.FreshDatabase(m_REQUESTS);
			// No resolved date is given, so DONE is stored while IsResolved stays N. The fixed
			// time gains seconds when saved.
			string output = HostSession.Run("E200", "open PTInfoViewerApplet 1", "value EBFixedBy E200",
				"value EBFixedDateTime 2026-12-02 10:00", "value EBResolution DONE", "click SaveHitsServiceRequest");

			Assert.Contains("command: CmdUpdateRecordSuccess", output);
			Assert.Equal("E200|2026-12-02 10:00:00|Y|DONE|N", HostSession.Query("SELECT FixedBy, FixedDateTime, IsFixed, Resolution, IsResolved FROM HITSServiceRequest WHERE ServiceRequestNumber = 1"));
		}

		[Fact]
		public void CloseAsksToSaveChangesAndYesSaves()
		{
			HostSession.FreshDatabase(m_REQUESTS);
			// Request 2 is unchanged and closes at once, while request 1 has an edit, so closing
			// it asks first.
			string output = HostSession.Run("E200", "open PTInfoViewerApplet 2", "click CloseHitsServiceRequest",
				"open PTInfoViewerApplet 1", "value EBFixHours 3", "click CloseHitsServiceRequest", "answer Yes");

			Assert.Contains("> click CloseHitsServiceRequest\nclosed PTInfoViewerApplet", output);
			Assert.Contains("message: The service request has changed. Save the changes before closing? [YesNo]", output);
			Assert.Contains("> answer Yes\ncommand: CmdUpdateRecordSuccess\nclosed PTInfoViewerApplet", output);
			Assert.Equal("3", HostSession.Query("SELECT FixHours FROM HITSServiceRequest WHERE ServiceRequestNumber = 1"));
		}

		[Fact]
		public void CloseAnsweredNoClosesWithoutSaving()
		{
			HostSession.FreshDatabase(m_REQUESTS);
			string output = HostSession.Run("E200", "open PTInfoViewerApplet 1", "value EBFixHours 3", "click CloseHitsServiceRequest", "answer No");

			Assert.Contains("> answer No\nclosed PTInfoViewerApplet", output);
			// FixHours stays NULL, which Query returns as an empty string.
			Assert.Equal("", HostSession.Query("SELECT FixHours FROM HITSServiceRequest WHERE ServiceRequestNumber = 1"));
		}

		[Fact]
		public void AddAndEditInspectionLogReloadTheViewerGrid()
		{
			HostSession.FreshDatabase(m_REQUESTS);
			// No inspector is entered, so the log takes the running employee. The last edit is
			// left with CloseLogWindow and must not reach the table.
			string output = HostSession.Run("E200", "open PTInfoViewerApplet 1", "click AddInspectionLog",
				"value EBInspectionType RECD", "value EBInspectedDateTime 2026-12-10 10:00", "value HTMLCComments Got it", "click UpdateInspectionLog",
				"click EditInspectionLog 1", "value HTMLCComments Checked", "click UpdateInspectionLog",
				"click EditInspectionLog 1", "value HTMLCComments Not kept", "click CloseLogWindow");

			Assert.Contains("view PTInspectionLog.aspx", output);
			Assert.Contains("closed PTInspectionLogApplet", output);
			Assert.Contains("[0] 1 | RECD | Sam Engel | 2026-12-10 10:00:00 | Got it", output);
			Assert.Contains("[0] 1 | RECD | Sam Engel | 2026-12-10 10:00:00 | Checked", output);
			Assert.Equal("1|1|RECD|E200|Checked", HostSession.Query("SELECT CustomerInspectionKey, ServiceRequestNumber, InspectionType, InspectedBy, Comments FROM InspectionLog"));
			// Adding a RECD log points the request's LSTRECINSP at it.
			Assert.Equal("1", HostSession.Query("SELECT LSTRECINSP FROM HITSServiceRequest WHERE ServiceRequestNumber = 1"));
		}

		[Fact]
		public void DeleteInspectionLogRemovesTheMarkedLog()
		{
			HostSession.FreshDatabase(m_REQUESTS, m_LOG);
			string output = HostSession.Run("E200", "open PTInfoViewerApplet 1", "delete GDPTInfoViewerApplet0 1", "click DeleteInspectionLog", "show");

			Assert.Contains("grid GDPTInfoViewerApplet0: 0 rows", output.Substring(output.IndexOf("> show")));
			Assert.Equal("", HostSession.Query("SELECT * FROM InspectionLog"));
			// Deleting the only receive log also clears LSTRECINSP.
			Assert.Equal("", HostSession.Query("SELECT LSTRECINSP FROM HITSServiceRequest WHERE ServiceRequestNumber = 1"));
		}

		[Fact]
		public void DeleteReleaseNoteUnlinksTheMarkedNote()
		{
			HostSession.FreshDatabase(m_REQUESTS, "INSERT INTO ServReqRelNote VALUES (1, 2), (1, 3)");
			// Marks note 2 in the release note grid, so only that link is removed and note 3
			// stays.
			string output = HostSession.Run("E200", "open PTInfoViewerApplet 1", "delete Grid1 2", "click DeleteReleaseNote", "show");

			Assert.Contains("message: The release note was removed from the service request.", output);
			Assert.Contains("grid Grid1: 1 rows", output.Substring(output.IndexOf("> show")));
			Assert.Equal("1|3", HostSession.Query("SELECT * FROM ServReqRelNote"));
		}
	}
}
