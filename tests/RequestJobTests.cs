[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.HITS.Tests
{
	using Xunit;

	/// <summary>Creating a request, and the info viewer's jobs, through the host's commands.</summary>
	public class RequestJobTests
	{
		private const string m_REQUEST = "INSERT INTO HITSServiceRequest (ServiceRequestNumber, Agency, TakenBy, Problem, Comments, IsFixed, IsResolved) VALUES ";

		[Fact]
		public void CreateRequestShowsPostSubmitPageAndOpensInViewer()
		{
			HostSession.FreshDatabase();
			string output = HostSession.Run("E100", "open ProblemTrackingApplet", "value EBPriority HIGH",
				"value HTMLCComments Printer jams", "click SaveHitsServiceRequest", "click OpenInfoviewer", "close", "click RestartProcess");

			Assert.Contains("view PostSubmitHitsSR.aspx", output);
			Assert.Contains("lbServReqNo: 1\n", output);
			Assert.Contains("lbMessage: was successfully created.", output);
			Assert.Contains("<B>Priority: </B> HIGH<BR>", output);
			Assert.Contains("view PTInfoViewer.aspx: HITS Service Request InfoViewer", output);
			Assert.Contains("EBServiceRequestNumber: 1\n", output);
			Assert.Contains("view ProblemTracking.aspx: ProblemTrackingApplet\n  EBAgency: 1\n  EBTakenBy: E100", output.Substring(output.IndexOf("> click RestartProcess")));
			Assert.Equal("1|E100|TBD|HIGH|QA|Printer jams", HostSession.Query("SELECT Agency, TakenBy, Problem, Priority, HITSSource, Comments FROM HITSServiceRequest"));
		}
	}
}
