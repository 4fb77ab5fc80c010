/*
 * Lists a task together with its sales order's id, identifier, subject, type and customer. Unlike
 * SalesOrderTask, the task, state and type ids are non-nullable ints defaulting to 0; dates and
 * assignee stay optional.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderTaskInfo
    {
        public int? AssigneeUserId { get; set; }

        public SalesActorDescriptor? Customer { get; set; }

        public DateTimeOffset? EndDate { get; set; }

        public bool IsFloating { get; set; }

        public int SalesOrderId { get; set; }

        public string? SalesOrderIdentifier { get; set; }

        public string? SalesOrderSubject { get; set; }

        public SalesOrderType? SalesOrderType { get; set; }

        public DateTimeOffset? StartDate { get; set; }

        public int TaskId { get; set; }

        public int TaskStateId { get; set; }

        public int TaskTypeId { get; set; }

        public string? Title { get; set; }
    }
}
