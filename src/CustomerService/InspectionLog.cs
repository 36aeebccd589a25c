/*
 * Maps one inspection log to a row of InspectionLog. After every successful add, update or delete,
 * it recomputes the LSTRECINSP column of the log's request. The log refers to its request through
 * a HITSServiceRequest in which only ServiceRequestNumber is filled; the request itself is not
 * loaded. Values binds the six data columns as @p0 to @p5 and the key as @p6, an order that both
 * the INSERT and the UPDATE rely on.
 */
namespace Welririx.HITS.CustomerService
{
	using System;
	using System.Data;
	using Welririx.Core;
	using Welririx.Core.AccessControl;
	using Welririx.Core.Business;

	/// <summary>An inspection log of a service request: one row of InspectionLog.</summary>
	public class InspectionLog : BusinessObject, IInspectionLog
	{
		/// <summary>The key, the columns, then the inspector's name and department.</summary>
		internal const string m_SELECT = "SELECT l.CustomerInspectionKey, l.ServiceRequestNumber, l.InspectionType,"
			+ " l.InspectedBy, l.InspectedDateTime, l.ShowInspectionNote, l.Comments, e.Name, e.DepartmentCode"
			+ " FROM InspectionLog l LEFT JOIN Employee e ON e.EmployeeID = l.InspectedBy";

		public InspectionLog()
		{
			Clear();
		}

		public int CustomerInspectionKey { get; set; }
		public HITSServiceRequest ServiceRequestNumber { get; private set; }
		public InspectionType InspectionType { get; private set; }
		public Employee InspectedBy { get; set; }
		public DateTime InspectedDateTime { get; set; }
		public string ShowInspectionNote { get; set; }
		public string Comments { get; set; }

		public override object PrimaryKey
		{
			get { return CustomerInspectionKey; }
			set { CustomerInspectionKey = Converter.CastToInt(value); }
		}

		private object[] Values()
		{
			// The key comes last so that it is @p6 for Update's WHERE clause. AddLog's INSERT
			// names only @p0 to @p5, so there the key is bound but not referenced.
			return new object[] { ServiceRequestNumber.ServiceRequestNumber, InspectionType.Code, InspectedBy.EmployeeID,
				Db.Date(InspectedDateTime), ShowInspectionNote, Comments, CustomerInspectionKey };
		}

		public Result Clear()
		{
			CustomerInspectionKey = 0;
			ServiceRequestNumber = new HITSServiceRequest();
			InspectionType = new InspectionType();
			InspectedBy = new Employee();
			InspectedDateTime = DateTime.MinValue;
			ShowInspectionNote = Comments = "";
			return Result.Success;
		}

		internal void Read(IDataRecord record)
		{
			CustomerInspectionKey = Db.Int(record, 0);
			ServiceRequestNumber.ServiceRequestNumber = Db.Int(record, 1);
			InspectionType.Code = Db.Text(record, 2);
			// Index 7 is the inspector's joined name, and Db.Employee reads the department from
			// index 8.
			InspectedBy = Db.Employee(record, 3, 7);
			InspectedDateTime = Db.ReadDate(record, 4);
			ShowInspectionNote = Db.Text(record, 5);
			Comments = Db.Text(record, 6);
		}

		public override Result LoadByKey()
		{
			return Db.Read(this, m_SELECT + " WHERE l.CustomerInspectionKey = @p0", Read, CustomerInspectionKey) > 0 ? Result.Success : Result.NoDataFound;
		}

		/// <summary>Always inserts a new log, whatever key the component holds.</summary>
		public Result AddLog()
		{
			// CustomerInspectionKey is left out of the INSERT and is then replaced with
			// last_insert_rowid, so any key the component held before is dropped.
			Result result = Db.Execute(GetProvider().CreateCommand("INSERT INTO InspectionLog (ServiceRequestNumber, InspectionType,"
				+ " InspectedBy, InspectedDateTime, ShowInspectionNote, Comments) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", Values()));
			if (result.IsSuccess)
			{
				CustomerInspectionKey = Db.LastKey(this);
				// LSTRECINSP is recomputed only after a successful insert, and its Result is
				// combined with the insert's Result through the + operator.
				result += UpdateLastReceived();
			}
			return result;
		}

		public Result UpdateLog()
		{
			return Update();
		}

		public Result Update()
		{
			Result result = Db.Execute(GetProvider().CreateCommand("UPDATE InspectionLog SET ServiceRequestNumber = @p0, InspectionType = @p1,"
				+ " InspectedBy = @p2, InspectedDateTime = @p3, ShowInspectionNote = @p4, Comments = @p5 WHERE CustomerInspectionKey = @p6", Values()));
			// If the UPDATE fails, its error is returned and LSTRECINSP is not touched. Otherwise
			// the answer is the LSTRECINSP update's Result, recomputed only for the request number
			// the log now holds.
			return result.IsSuccess ? UpdateLastReceived() : result;
		}

		public Result DeleteLog()
		{
			// The row is deleted by key alone. LSTRECINSP is then recomputed for the request
			// number held in the component, so that number must still be set.
			Result result = Db.Execute(GetProvider().CreateCommand("DELETE FROM InspectionLog WHERE CustomerInspectionKey = @p0", CustomerInspectionKey));
			return result.IsSuccess ? UpdateLastReceived() : result;
		}

		/// <summary>Sets the request's LSTRECINSP to the key of its latest log of type RECD.</summary>
		private Result UpdateLastReceived()
		{
			// @p0 appears twice but is bound once. MAX over no rows is NULL, so a request with no
			// RECD logs gets a NULL LSTRECINSP, while RECD logs keyed 4 and 9 give 9.
			return Db.Execute(GetProvider().CreateCommand("UPDATE HITSServiceRequest SET LSTRECINSP = (SELECT MAX(CustomerInspectionKey)"
				+ " FROM InspectionLog WHERE ServiceRequestNumber = @p0 AND InspectionType = 'RECD') WHERE ServiceRequestNumber = @p0",
				ServiceRequestNumber.ServiceRequestNumber));
		}
	}
}
