using System;

namespace Qualara.Scheduling.Web.ServiceClients
{
    /// <summary>
    /// API form of an assignee; the assignee type decides how UserId is read.
    /// </summary>
    public class CalendarTaskAssignee
    {
        /// <summary>
        ///     Contains the type of this assignee that describes how to interpret property <see cref="UserId" />.
        /// </summary>
        public CalendarTaskAssigneeType AssigneeType { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public int Id { get; set; }

        public int UserId { get; set; }
    }
}
