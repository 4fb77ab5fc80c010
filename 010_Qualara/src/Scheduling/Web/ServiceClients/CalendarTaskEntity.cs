/*
 * Stored form of a calendar task, shaped to satisfy the EAV, recurrence-settings and address
 * contracts it implements. The constructor fills all five collections with empty lists, so a fresh
 * entity can take children without null checks. Schedule, recurrence settings, priority, state and
 * type each appear twice, once as an object and once as an id property.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.EavFields;
using Qualara.Core.Contract.Api.EavFields.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [DebuggerDisplay("CalendarTaskEntity Id={Id}")]
    public class CalendarTaskEntity : IEavEntity, IHasRecurrenceSettings, IEntityWithAddress
    {
        /// <summary>
        /// Only the collections are initialized here; object members such as Schedule, TaskType and
        /// RecurrenceSettings start as null.
        /// </summary>
        public CalendarTaskEntity()
        {
            Addresses = new List<CalendarTaskAddressEntity>();
            Assignees = new List<CalendarTaskAssigneeEntity>();
            Attachments = new List<CalendarTaskAttachmentEntity>();
            EavFields = new List<EavFieldValue>();
            Exceptions = new List<CalendarItemRecurrenceExceptionEntity>();
        }

        public IList<CalendarTaskAddressEntity> Addresses { get; set; }

        /// <summary>
        /// Assignees and Exceptions are declared as List, while the other three collections are
        /// declared as IList.
        /// </summary>
        public List<CalendarTaskAssigneeEntity> Assignees { get; set; }

        public IList<CalendarTaskAttachmentEntity> Attachments { get; set; }

        /// <summary>
        /// Color is a nullable int here, whereas CalendarTask exposes a Brush.
        /// </summary>
        public int? Color { get; set; }

        public DateTimeOffset? CompletedAt { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public int CreatedBy { get; set; }

        public NullableTraceInfo DeleteInfo { get; set; }

        public string Description { get; set; }

        public IList<EavFieldValue> EavFields { get; set; }

        public List<CalendarItemRecurrenceExceptionEntity> Exceptions { get; set; }

        public string Headline { get; set; }

        /// <summary>
        /// The icon is stored only as a nullable media item id, whereas CalendarTask carries a
        /// MediaItemReference.
        /// </summary>
        public int? IconMediaItemId { get; set; }

        public int Id { get; set; }

        public DateTimeOffset? InProgressAt { get; set; }

        public bool IsBlocked { get; set; }

        public bool IsFloating { get; set; }

        public int OrganizationalUnitId { get; set; }

        public int? OriginalCreatedBy { get; set; }

        public RecurrenceSettingsEntity RecurrenceSettings { get; set; }

        public int? RecurrenceSettings_Id { get; set; }

        public string Reference { get; set; }
        public CalendarTaskRelatedActorFieldset RelatedActorFieldset { get; set; }

        public TaskRelatedEntity RelatedEntity { get; set; }
        public CalendarTaskSalesOrderFieldset SalesOrderFieldset { get; set; }

        public CalendarItemScheduleEntity Schedule { get; set; }

        public int? Schedule_Id { get; set; }

        public TaskPriorityEntity TaskPriority { get; set; }

        public int? TaskPriorityId { get; set; }

        public TaskStateEntity TaskState { get; set; }

        public int? TaskStateId { get; set; }

        public TaskTypeEntity TaskType { get; set; }

        /// <summary>
        /// TaskTypeId cannot be null and is 0 when unset, while the priority and state ids may be
        /// null.
        /// </summary>
        public int TaskTypeId { get; set; }

        public string Title { get; set; }
    }
}
