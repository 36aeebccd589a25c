/*
 * Maps one service request to a row of HITSServiceRequest and tracks whether the request has
 * unsaved changes. m_COLUMNS fixes one column order that the SELECT, Values, Read and the INSERT
 * and UPDATE parameter names all share, so the value at position i is bound as @pi. Clear, Read,
 * CreatePT and a successful UpdatePT each store a text snapshot of the values, and IsDirty
 * compares the current snapshot with the stored one. Code values, the software change and
 * employees are filled only with their codes, keys, IDs and joined names; their own rows are not
 * loaded here.
 */
namespace Welririx.HITS.CustomerService
{
	using System;
	using System.Data;
	using System.Globalization;
	using System.Linq;
	using Welririx.Core;
	using Welririx.Core.AccessControl;
	using Welririx.Core.Business;

	/// <summary>A HITS service request: one row of HITSServiceRequest.</summary>
	public class HITSServiceRequest : BusinessObject, IHITSServiceRequest
	{
		/// <summary>
		/// The order here is load-bearing. Values follows it, and Read reads column i at record
		/// index i + 1, right after ServiceRequestNumber at index 0. Adding or moving a column
		/// means changing Values, Read and the employee name indexes 22 and 24 together.
		/// </summary>
		private static readonly string[] m_COLUMNS = { "Agency", "TakenBy", "InitiatedDateTime", "Problem", "Priority",
			"ReleasePriority", "Responsibility", "Project", "SoftwareChange", "SystemLocation", "HITSSource",
			"ParentServiceRequest", "FixedBy", "FixedDateTime", "FixHours", "Resolution", "ResolvedDateTime",
			"IsFixed", "IsResolved", "Comments", "ResolutionNotes" };

		/// <summary>The number, the columns, then name and department of TakenBy and of FixedBy.</summary>
		internal static readonly string m_SELECT = "SELECT r.ServiceRequestNumber, r." + string.Join(", r.", m_COLUMNS)
			+ ", t.Name, t.DepartmentCode, f.Name, f.DepartmentCode FROM HITSServiceRequest r"
			+ " LEFT JOIN Employee t ON t.EmployeeID = r.TakenBy LEFT JOIN Employee f ON f.EmployeeID = r.FixedBy";

		/// <summary>
		/// Holds the snapshot from the last Clear, Read, CreatePT or successful UpdatePT.
		/// </summary>
		private string m_Saved;

		public HITSServiceRequest()
		{
			// Clear must run first so that every reference property holds an empty object. Read,
			// Values and Snapshot write to or read from fields such as Problem.Code without
			// creating those objects.
			Clear();
		}

		public int ServiceRequestNumber { get; set; }
		public int Agency { get; set; }
		public Employee TakenBy { get; set; }
		public DateTime InitiatedDateTime { get; set; }
		public CodeValue Problem { get; private set; }
		public CodeValue Priority { get; private set; }
		public CodeValue ReleasePriority { get; private set; }
		public CodeValue Responsibility { get; private set; }
		public CodeValue Project { get; private set; }
		public SoftwareChange SoftwareChange { get; private set; }
		public CodeValue SystemLocation { get; private set; }
		public CodeValue HITSSource { get; private set; }
		public int ParentServiceRequest { get; set; }
		public Employee FixedBy { get; set; }
		public DateTime FixedDateTime { get; set; }
		public decimal FixHours { get; set; }
		public CodeValue Resolution { get; private set; }
		public DateTime ResolvedDateTime { get; set; }
		public bool IsFixed { get; set; }
		public bool IsResolved { get; set; }
		public string Comments { get; set; }
		public string ResolutionNotes { get; set; }

		public override object PrimaryKey
		{
			get { return ServiceRequestNumber; }
			set { ServiceRequestNumber = Converter.CastToInt(value); }
		}

		private object[] Values()
		{
			// Values are returned in m_COLUMNS order. Unset dates become NULL through Db.Date, and
			// a software-change key or parent number of 0 becomes NULL through Db.Key. The two
			// flags are stored as Y or N. The int cast holds because the SoftwareChange getter
			// always returns its int field.
			return new object[] { Agency, TakenBy.EmployeeID, Db.Date(InitiatedDateTime), Problem.Code, Priority.Code,
				ReleasePriority.Code, Responsibility.Code, Project.Code, Db.Key((int)SoftwareChange.PrimaryKey), SystemLocation.Code,
				HITSSource.Code, Db.Key(ParentServiceRequest), FixedBy.EmployeeID, Db.Date(FixedDateTime), FixHours,
				Resolution.Code, Db.Date(ResolvedDateTime), IsFixed ? "Y" : "N", IsResolved ? "Y" : "N", Comments, ResolutionNotes };
		}

		private string Snapshot()
		{
			// Each value becomes invariant text, and the texts are joined with |. DBNull becomes
			// an empty string, so with only Agency set to 3 the snapshot starts 3|| and then
			// continues with empty fields.
			return string.Join("|", Values().Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));
		}

		public bool IsDirty()
		{
			// Only fields inside Values count. Changes to ServiceRequestNumber or to the
			// employees' names or departments never make the request dirty.
			return Snapshot() != m_Saved;
		}

		public Result Clear()
		{
			ServiceRequestNumber = 0;
			Agency = 0;
			TakenBy = new Employee();
			FixedBy = new Employee();
			InitiatedDateTime = FixedDateTime = ResolvedDateTime = DateTime.MinValue;
			Problem = new CodeValue();
			Priority = new CodeValue();
			ReleasePriority = new CodeValue();
			Responsibility = new CodeValue();
			Project = new CodeValue();
			SoftwareChange = new SoftwareChange();
			SystemLocation = new CodeValue();
			HITSSource = new CodeValue();
			Resolution = new CodeValue();
			ParentServiceRequest = 0;
			FixHours = 0;
			IsFixed = IsResolved = false;
			Comments = ResolutionNotes = "";
			// Snapshotting the empty state means a freshly cleared request is not dirty.
			m_Saved = Snapshot();
			return Result.Success;
		}

		/// <summary>Fills the request from a row of m_SELECT.</summary>
		internal void Read(IDataRecord record)
		{
			// Record indexes follow m_SELECT: 0 is the number, 1 to 21 are m_COLUMNS in order, 22
			// and 23 are TakenBy's name and department, and 24 and 25 are FixedBy's.
			ServiceRequestNumber = Db.Int(record, 0);
			Agency = Db.Int(record, 1);
			TakenBy = Db.Employee(record, 2, 22);
			InitiatedDateTime = Db.ReadDate(record, 3);
			Problem.Code = Db.Text(record, 4);
			Priority.Code = Db.Text(record, 5);
			ReleasePriority.Code = Db.Text(record, 6);
			Responsibility.Code = Db.Text(record, 7);
			Project.Code = Db.Text(record, 8);
			SoftwareChange.PrimaryKey = Db.Int(record, 9);
			SystemLocation.Code = Db.Text(record, 10);
			HITSSource.Code = Db.Text(record, 11);
			ParentServiceRequest = Db.Int(record, 12);
			FixedBy = Db.Employee(record, 13, 24);
			FixedDateTime = Db.ReadDate(record, 14);
			// FixHours is read inline because Db has no decimal reader; NULL reads as 0.
			FixHours = record.IsDBNull(15) ? 0 : Convert.ToDecimal(record.GetValue(15));
			Resolution.Code = Db.Text(record, 16);
			ResolvedDateTime = Db.ReadDate(record, 17);
			// Only the exact text Y sets a flag. N, NULL or any other text reads as false.
			IsFixed = Db.Text(record, 18) == "Y";
			IsResolved = Db.Text(record, 19) == "Y";
			Comments = Db.Text(record, 20);
			ResolutionNotes = Db.Text(record, 21);
			// The snapshot is taken after reading, so a just-loaded request is not dirty.
			m_Saved = Snapshot();
		}

		/// <summary>Loads the request numbered ServiceRequestNumber.</summary>
		public override Result LoadByKey()
		{
			// Read is the row callback, so the matching row is written straight into this object.
			// When no row matches, nothing changes and NoDataFound is returned, so any earlier
			// values stay.
			return Db.Read(this, m_SELECT + " WHERE r.ServiceRequestNumber = @p0", Read, ServiceRequestNumber) > 0 ? Result.Success : Result.NoDataFound;
		}

		/// <summary>Inserts the request and gives it its new number.</summary>
		public Result CreatePT()
		{
			// Builds @p0 to @p20 to match Values. ServiceRequestNumber is not inserted; it is
			// taken afterwards from last_insert_rowid.
			string parameters = string.Join(", ", m_COLUMNS.Select((c, i) => "@p" + i));
			Result result = Db.Execute(GetProvider().CreateCommand("INSERT INTO HITSServiceRequest (" + string.Join(", ", m_COLUMNS)
				+ ") VALUES (" + parameters + ")", Values()));
			if (result.IsSuccess)
			{
				// The new number is read right after the insert on the same provider. The snapshot
				// that follows leaves the request not dirty.
				ServiceRequestNumber = Db.LastKey(this);
				m_Saved = Snapshot();
			}
			return result;
		}

		public Result UpdatePT()
		{
			// The key is bound after the 21 column values, so the WHERE clause uses @p21.
			string assignments = string.Join(", ", m_COLUMNS.Select((c, i) => c + " = @p" + i));
			Result result = Db.Execute(GetProvider().CreateCommand("UPDATE HITSServiceRequest SET " + assignments
				+ " WHERE ServiceRequestNumber = @p" + m_COLUMNS.Length, Values().Concat(new object[] { ServiceRequestNumber }).ToArray()));
			// The affected-row count is discarded, so an UPDATE that matches no row still succeeds
			// and still takes the snapshot.
			if (result.IsSuccess)
				m_Saved = Snapshot();
			return result;
		}
	}
}
