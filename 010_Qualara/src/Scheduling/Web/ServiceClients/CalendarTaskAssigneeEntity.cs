/*
 * Stored assignee row that ties a user id and an assignee type to its owner through two nullable
 * id columns, one for a task and one for an overridden occurrence.
 */
using System;
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [DebuggerDisplay("CalendarTaskAssigneeEntity Id={Id}")]
    public class CalendarTaskAssigneeEntity
    {
        public CalendarTaskAssigneeTypeEntity AssigneeType { get; set; }

        public int AssigneeTypeId { get; set; }

        public int? CalendarTaskEntity_Id { get; set; }

        public int? CalendarTaskOverriddenOccurrenceEntity_Id { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public int Id { get; set; }

        public int UserId { get; set; }
    }
}
