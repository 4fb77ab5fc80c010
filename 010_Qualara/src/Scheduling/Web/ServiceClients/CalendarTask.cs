using Qualara.Media.Web.ServiceClients;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    /// <summary>
    ///     Models the task of a calendar item.
    /// </summary>
    [DebuggerDisplay("{Title}")]
    public class CalendarTask
    {
        /// <summary>
        /// Collections start empty, not null, so callers can add to them without checks.
        /// </summary>
        public CalendarTask()
        {
            Addresses = new List<Core.Contract.Api.Addresses.Address>();
            Assignees = new List<CalendarTaskAssignee>();
            Attachments = new List<ICalendarItemAttachment>();
            EavFields = new List<Core.Contract.Api.EavFields.Entities.EavFieldValue>();
        }

        public IList<Core.Contract.Api.Addresses.Address> Addresses { get; set; }

        public IList<CalendarTaskAssignee> Assignees { get; set; }

        public IList<ICalendarItemAttachment> Attachments { get; set; }

        /// <summary>
        /// Exposed here as a Brush, while CalendarTaskEntity stores it as a nullable int.
        /// </summary>
        public Core.Contract.Api.Color.Brush Color { get; set; }

        /// <summary>
        /// Null until the task is completed.
        /// </summary>
        public DateTimeOffset? CompletedAt { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public int CreatedBy { get; set; }

        public string Description { get; set; }

        public IList<Core.Contract.Api.EavFields.Entities.EavFieldValue> EavFields { get; set; }

        public string Headline { get; set; }

        /// <summary>
        ///     Id of an orgunit-shared icon that represents this task visually.
        /// </summary>
        public MediaItemReference Icon { get; set; }

        /// <summary>
        ///     Task id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        ///     If set, this attribute specifies the moment in time when some worker started to work on the task; else null.
        /// </summary>
        public DateTimeOffset? InProgressAt { get; set; }

        public bool IsBlocked { get; set; }

        /// <summary>
        /// IsFloating is carried as-is from CalendarTaskEntity.
        /// </summary>
        public bool IsFloating { get; set; }

        public int OrganizationalUnitId { get; set; }

        /// <summary>
        ///     Id of the original creator of the task if a user created in on behalf of some other user; else null.
        /// </summary>
        public int? OriginalCreatedBy { get; set; }

        /// <summary>
        /// Exposed through the IRecurrenceSettings interface, while the entity holds a
        /// RecurrenceSettingsEntity.
        /// </summary>
        public IRecurrenceSettings RecurrenceSettings { get; set; }

        public string Reference { get; set; }

        public CalendarTaskRelatedActorFieldset RelatedActorFieldset { get; set; }

        public TaskRelatedEntity RelatedEntity { get; set; }

        public CalendarTaskSalesOrderFieldset SalesOrderFieldset { get; set; }

        /// <summary>
        /// The API form of the schedule; the entity holds a CalendarItemScheduleEntity.
        /// </summary>
        public CalendarTaskSchedule Schedule { get; set; }

        public TaskPriority TaskPriority { get; set; }

        public TaskState TaskState { get; set; }

        public TaskType TaskType { get; set; }

        public string Title { get; set; }
    }
}
