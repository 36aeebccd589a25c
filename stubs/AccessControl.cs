// Stand-in for the maker's framework (Welririx.Core.AccessControl): the signed-in user and
// employees, read from the project's Employee table.
namespace Welririx.Core.AccessControl
{
	using System.Data;
	using Welririx.Core.Business;

	public interface IAccessUserBase
	{
		Employee Employee { get; }
	}

	public class Department
	{
		private string m_Code = "";
		public string Code { get { return m_Code; } set { m_Code = value ?? ""; } }
	}

	public class Employee : BusinessObject
	{
		private string m_EmployeeID = "";
		private string m_Name = "";

		public Employee()
		{
			Department = new Department();
		}

		public string EmployeeID { get { return m_EmployeeID; } set { m_EmployeeID = value ?? ""; } }
		public string Name { get { return m_Name; } set { m_Name = value ?? ""; } }
		public Department Department { get; set; }

		public override object PrimaryKey { get { return EmployeeID; } set { EmployeeID = (string)value; } }

		/// <summary>Loads the name and department of EmployeeID.</summary>
		public override Result LoadByKey()
		{
			using (IDataReader reader = GetProvider().CreateCommand(
				"SELECT Name, DepartmentCode FROM Employee WHERE EmployeeID = @p0", EmployeeID).ExecuteReader())
			{
				if (!reader.Read())
					return Result.NoDataFound;
				Name = reader.IsDBNull(0) ? "" : reader.GetString(0);
				Department.Code = reader.IsDBNull(1) ? "" : reader.GetString(1);
			}
			return Result.Success;
		}

		public override string ToString()
		{
			return Name != "" ? Name : EmployeeID;
		}
	}

	public class AccessUser : IAccessUserBase
	{
		public AccessUser(Employee employee)
		{
			Employee = employee;
		}

		public Employee Employee { get; private set; }
	}
}
