namespace Welririx.HITS.CustomerService
{
	using System;
	using System.Data;
	using Welririx.Core;

	/// <summary>The child requests of ParentServiceRequest.</summary>
	public class HITSServiceRequestCollection : ComponentCollection<HITSServiceRequest>, IHITSServiceRequestCollection
	{
		public int ParentServiceRequest { get; set; }

		public Result Load()
		{
			using (IDataReader reader = GetProvider().CreateCommand(HITSServiceRequest.m_SELECT
				+ " WHERE r.ParentServiceRequest = @p0 ORDER BY r.ServiceRequestNumber", ParentServiceRequest).ExecuteReader())
			{
				while (reader.Read())
				{
					HITSServiceRequest request = new HITSServiceRequest();
					request.Read(reader);
					m_Items.Add(request);
				}
			}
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
			string sql = InspectionLog.m_SELECT + (ServiceRequestNumber != 0 ? " WHERE l.ServiceRequestNumber = @p0" : "")
				+ " ORDER BY l.CustomerInspectionKey" + (MaxCollectionRecords > 0 ? " LIMIT @p1" : "");
			using (IDataReader reader = GetProvider().CreateCommand(sql, ServiceRequestNumber, MaxCollectionRecords).ExecuteReader())
			{
				while (reader.Read())
				{
					InspectionLog log = new InspectionLog();
					log.Read(reader);
					m_Items.Add(log);
				}
			}
			return Result.Success;
		}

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
			using (IDataReader reader = GetProvider().CreateCommand("SELECT s.ReleaseNoteKey, n.Note FROM ServReqRelNote s"
				+ " LEFT JOIN ReleaseNote n ON n.ReleaseNoteKey = s.ReleaseNoteKey WHERE s.ServiceRequestNumber = @p0"
				+ " ORDER BY s.ReleaseNoteKey", ServiceRequestNumber).ExecuteReader())
			{
				while (reader.Read())
				{
					ServReqRelNote link = new ServReqRelNote();
					link.ServiceRequestNumber.ServiceRequestNumber = ServiceRequestNumber;
					link.ReleaseNoteKey.ReleaseNoteKey = Db.Int(reader, 0);
					link.ReleaseNoteKey.Note = Db.Text(reader, 1);
					m_Items.Add(link);
				}
			}
			return Result.Success;
		}
	}
}
