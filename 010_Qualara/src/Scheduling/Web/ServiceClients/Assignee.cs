using Qualara.Core.Contract.Api;

namespace Qualara.Scheduling.Web.ServiceClients
{
    /// <summary>
    ///     Describes an assignee of a task or a task occurrence.
    /// </summary>
    public class Assignee
    {
        /// <summary>
        ///     If <see cref="Kind" /> is <see cref="AssigneeKind.User" />,
        ///     then this field contains the user id of the assigned user.
        /// </summary>
        public Optional<int> AssigneeUserId { get; set; }

        /// <summary>
        ///     Describes the type of this assignee.
        /// </summary>
        public AssigneeKind Kind { get; set; }
    }
}
