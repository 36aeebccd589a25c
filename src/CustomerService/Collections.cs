/*
 * Loads lists of service-request components from the database: the child requests of a parent
 * request, the inspection logs of a request (or of all requests), and the release-note links of a
 * request. Each Load runs one query through Db.Read, builds a new item for each row and appends it
 * to the inherited m_Items list. Load does not empty the list first, so call Clear before loading
 * again. The inspection-log collection also passes its transaction calls to the provider that
 * GetProvider returns.
 */
namespace Welririx.HITS.CustomerService
{
	using System;
	using Welririx.Core;

	/// <summary>The child requests of ParentServiceRequest.</summary>
	public class HITSServiceRequestCollection : ComponentCollection<HITSServiceRequest>, IHITSServiceRequestCollection
	{
		public int ParentServiceRequest { get; set; }

		public Result Load()
		{
			// Rows come back ordered by request number. A ParentServiceRequest of 0 is bound as
			// the value 0, not NULL, so it does not match rows whose parent Db.Key stored as NULL.
			Db.Read(this, HITSServiceRequest.m_SELECT + " WHERE r.ParentServiceRequest = @p0 ORDER BY r.ServiceRequestNumber", record =>
			{
				HITSServiceRequest request = new HITSServiceRequest();
				request.Read(record);
				m_Items.Add(request);
			}, ParentServiceRequest);
			return Result.Success;
		}
	}

	/// <summary>The inspection logs of ServiceRequestNumber, or of every request when it is 0.</summary>
	public class InspectionLogCollection : ComponentCollection<InspectionLog>, IInspectionLogCollection
	{
		public int ServiceRequestNumber { get; set; }
		/// <summary>The most logs loaded; 0 loads all.</summary>
		public int MaxCollectionRecords { get; set; }

		public Result Load()
		{
			// The filter and the limit are each optional. With ServiceRequestNumber 5 and
			// MaxCollectionRecords 10, the query ends WHERE l.ServiceRequestNumber = @p0 ORDER BY
			// l.CustomerInspectionKey LIMIT @p1. With both set to 0, it selects every log in key
			// order. Both values are bound either way.
			string sql = InspectionLog.m_SELECT + (ServiceRequestNumber != 0 ? " WHERE l.ServiceRequestNumber = @p0" : "")
				+ " ORDER BY l.CustomerInspectionKey" + (MaxCollectionRecords > 0 ? " LIMIT @p1" : "");
			Db.Read(this, sql, record =>
			{
				InspectionLog log = new InspectionLog();
				log.Read(record);
				m_Items.Add(log);
			}, ServiceRequestNumber, MaxCollectionRecords);
			return Result.Success;
		}

		/// <summary>
		/// The name argument is not used; the call goes straight to the provider.
		/// </summary>
		public Result BeginTransaction(string name)
		{
			return GetProvider().BeginTransaction();
		}

		public Result CommitTransaction(string name)
		{
			return GetProvider().Commit();
		}

		public Result RollBackTransaction(string name)
		{
			return GetProvider().Rollback();
		}
	}

	/// <summary>The release notes linked to ServiceRequestNumber.</summary>
	public class ServReqRelNoteCollection : ComponentCollection<ServReqRelNote>, IServReqRelNoteCollection
	{
		public int ServiceRequestNumber { get; set; }

		public Result Load()
		{
			Db.Read(this, "SELECT s.ReleaseNoteKey, n.Note FROM ServReqRelNote s LEFT JOIN ReleaseNote n ON n.ReleaseNoteKey = s.ReleaseNoteKey"
				+ " WHERE s.ServiceRequestNumber = @p0 ORDER BY s.ReleaseNoteKey", record =>
			{
				ServReqRelNote link = new ServReqRelNote();
				// The link is filled from this row and not loaded. The note text comes through the
				// LEFT JOIN, so a missing ReleaseNote row gives an empty Note through Db.Text.
				link.ServiceRequestNumber.ServiceRequestNumber = ServiceRequestNumber;
				link.ReleaseNoteKey.ReleaseNoteKey = Db.Int(record, 0);
				link.ReleaseNoteKey.Note = Db.Text(record, 1);
				m_Items.Add(link);
			}, ServiceRequestNumber);
			return Result.Success;
		}
	}
}
