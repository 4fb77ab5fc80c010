/*
 * Task data for a sales order: assignee, type, state, description and optional start and end
 * dates; all ids are nullable here.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderTask
    {
        public int? AssigneeUserId { get; set; }

        public string? Description { get; set; }

        public DateTimeOffset? EndDate { get; set; }

        public bool IsFloating { get; set; }

        public DateTimeOffset? StartDate { get; set; }

        public int? TaskStateId { get; set; }

        public int? TaskTypeId { get; set; }
    }
}
