/*
 * One notification action: its type, the entity it refers to, an action url, completion and
 * creation info, the organizational unit, an optional recipient user and the date it became
 * active.
 */
using Qualara.Core.Contract.Api.Audit;
using System;
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// The debugger shows the type's SystemName, the Id and the entity reference.
    /// </summary>
    [DebuggerDisplay("Type: {NotificationActionType.SystemName}, Id: {Id}, EntityRef: {EntityReference}")]
    public class NotificationAction
    {
        public ActionUrl ActionUrl { get; set; }
        public CompletedInfo CompletedInfo { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public NotificationEntityReference EntityReference { get; set; }
        public int Id { get; set; }
        public NotificationActionType NotificationActionType { get; set; }
        public DateTimeOffset NotificationActiveSinceDate { get; set; }
        public int OrganizationalUnitId { get; set; }
        /// <summary>
        /// Nullable, so an action may have no single recipient user.
        /// </summary>
        public int? RecipientUserId { get; set; }
    }
}
