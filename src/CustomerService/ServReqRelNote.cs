/*
 * Adds, checks and removes one row of ServReqRelNote, which links a service request number to a
 * release-note key. Only ServiceRequestNumber.ServiceRequestNumber and
 * ReleaseNoteKey.ReleaseNoteKey are used, and both must be set before any call. Neither the
 * request nor the note is loaded.
 */
namespace Welririx.HITS.CustomerService
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Business;

	/// <summary>The link of a service request to a release note.</summary>
	public class ServReqRelNote : BusinessObject, IServReqRelNote
	{
		public ServReqRelNote()
		{
			ServiceRequestNumber = new HITSServiceRequest();
			ReleaseNoteKey = new ReleaseNote();
		}

		public HITSServiceRequest ServiceRequestNumber { get; private set; }
		public ReleaseNote ReleaseNoteKey { get; private set; }

		/// <summary>Success when the request is linked to the release note, else NoDataFound.</summary>
		public Result Load()
		{
			// ExecuteScalar gives null when no link row exists; that is the only test made here.
			object found = GetProvider().CreateCommand("SELECT 1 FROM ServReqRelNote WHERE ServiceRequestNumber = @p0 AND ReleaseNoteKey = @p1",
				ServiceRequestNumber.ServiceRequestNumber, ReleaseNoteKey.ReleaseNoteKey).ExecuteScalar();
			return found == null ? Result.NoDataFound : Result.Success;
		}

		public Result AddReleaseNote()
		{
			// Any SqliteException, such as a constraint failure, comes back as an error Result
			// through Db.Execute.
			return Db.Execute(GetProvider().CreateCommand("INSERT INTO ServReqRelNote (ServiceRequestNumber, ReleaseNoteKey) VALUES (@p0, @p1)",
				ServiceRequestNumber.ServiceRequestNumber, ReleaseNoteKey.ReleaseNoteKey));
		}

		public Result DeleteReleaseNote()
		{
			// The affected-row count is discarded, so removing a link that does not exist still
			// returns success.
			return Db.Execute(GetProvider().CreateCommand("DELETE FROM ServReqRelNote WHERE ServiceRequestNumber = @p0 AND ReleaseNoteKey = @p1",
				ServiceRequestNumber.ServiceRequestNumber, ReleaseNoteKey.ReleaseNoteKey));
		}
	}
}
