namespace Dranetia.Phoenix.Interfaces.User
{
    /// <summary>Who a user is, as the client shows it.</summary>
    public interface IEmployeeInfo
    {
        string Name { get; }

        string FirstName { get; }

        string LastName { get; }
    }

    public static class EmployeeInfoExtensions
    {
        /// <summary>"First Last (name)", or just the name when no first or last name is known.</summary>
        public static string GetTooltip(this IEmployeeInfo employee)
        {
            if (employee == null)
            {
                return null;
            }

            var fullName = $"{employee.FirstName} {employee.LastName}".Trim();
            return string.IsNullOrEmpty(fullName) || fullName == employee.Name
                ? employee.Name
                : $"{fullName} ({employee.Name})";
        }
    }
}
