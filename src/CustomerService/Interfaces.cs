/*
 * Declares the contracts through which callers use the service-request, inspection-log and
 * release-note components and their collections. Each contract is implemented by the class of the
 * matching name in this namespace. Several reference properties expose only getters; the classes
 * replace those objects only in Clear or in a constructor, so callers change the objects' fields
 * rather than swapping them. IInspectionLogCollection is the only collection contract that is
 * enumerable and carries transaction calls.
 */
namespace Welririx.HITS.CustomerService
{
	using System;
	using System.Collections;
	using Welririx.Core;
	using Welririx.Core.AccessControl;
	using Welririx.Core.Business.DataStore;

	public interface IHITSServiceRequest
	{
		int ServiceRequestNumber { get; set; }
		int Agency { get; set; }
		Employee TakenBy { get; set; }
		DateTime InitiatedDateTime { get; set; }
		CodeValue Problem { get; }
		CodeValue Priority { get; }
		CodeValue Project { get; }
		CodeValue HITSSource { get; }
		CodeValue Resolution { get; }
		SoftwareChange SoftwareChange { get; }
		Employee FixedBy { get; set; }
		DateTime FixedDateTime { get; set; }
		DateTime ResolvedDateTime { get; set; }
		bool IsFixed { get; set; }
		bool IsResolved { get; set; }
		string Comments { get; set; }
		DataProvider GetProvider();
		Result Clear();
		Result LoadByKey();
		Result CreatePT();
		Result UpdatePT();
		/// <summary>
		/// IsDirty compares the current values with the snapshot from the last Clear, load or save.
		/// </summary>
		bool IsDirty();
	}

	public interface IHITSServiceRequestCollection
	{
		int ParentServiceRequest { get; set; }
		Result Clear();
		Result Load();
	}

	public interface IInspectionLog
	{
		int CustomerInspectionKey { get; set; }
		HITSServiceRequest ServiceRequestNumber { get; }
		InspectionType InspectionType { get; }
		Employee InspectedBy { get; set; }
		DateTime InspectedDateTime { get; set; }
		string ShowInspectionNote { get; set; }
		DataProvider GetProvider();
		Result Clear();
		Result LoadByKey();
		Result AddLog();
		/// <summary>
		/// UpdateLog only forwards to Update, so the two calls do the same work.
		/// </summary>
		Result UpdateLog();
		Result Update();
		Result DeleteLog();
	}

	public interface IInspectionLogCollection : IEnumerable
	{
		int ServiceRequestNumber { get; set; }
		int MaxCollectionRecords { get; set; }
		Result Clear();
		Result Load();
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
	}

	public interface IServReqRelNote
	{
		HITSServiceRequest ServiceRequestNumber { get; }
		ReleaseNote ReleaseNoteKey { get; }
		Result Load();
		Result AddReleaseNote();
		Result DeleteReleaseNote();
	}

	public interface IServReqRelNoteCollection
	{
		int ServiceRequestNumber { get; set; }
		Result Clear();
		Result Load();
	}
}
