using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Localization;
using System;
using System.Diagnostics;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// One sent SMS together with its delivery status tracking.
    /// </summary>
    [DebuggerDisplay("SmsMessageLog Id={Id}")]
    public class SmsMessageLog
    {
        /// <summary>
        /// Entities might contain many actors, eg. in person or organization contact
        /// </summary>
        public int? ActorId { get; set; }
        /// <summary>
        /// Number of status checks made so far; together with PostponeStatusCheckingUntil it
        /// controls when the next check happens.
        /// </summary>
        public int CheckStatusAttempts { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public SmsEntityRelation EntityRelation { get; set; }

        /// <summary>
        /// Id assigned outside this system; it is null until one is known, and
        /// ResendSmsMessageCommand uses it.
        /// </summary>
        public int? ExternalId { get; set; }

        /// <summary>
        /// For querying, the parts of the number are mapped as individual fields in Sms Message Log View
        /// </summary>
        public string FullPhoneNumber { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Set when the SMS was part of a bulk send operation.
        /// </summary>
        public int? OperationId { get; set; }

        /// <summary>
        /// OU of Actor, mapped to each view for authorization support,
        /// </summary>
        public int OrganizationalUnitId { get; set; }

        /// <summary>
        /// Set on a resent message and points to the log entry it was resent from.
        /// </summary>
        public int? OriginalSmsMessageLogId { get; set; }

        /// <summary>
        /// While this is in the future the status is not polled; null means no delay.
        /// </summary>
        public DateTimeOffset? PostponeStatusCheckingUntil { get; set; }

        public SmsStatusKind SmsStatus { get; set; }

        /// <summary>
        /// In main database this is Actor message content, while in cso or central is yield message as-is.
        /// </summary>
        public string Text { get; set; }
    }
}
