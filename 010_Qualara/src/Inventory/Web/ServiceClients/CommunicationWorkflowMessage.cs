/*
 * Plain data shape for one communication workflow message, joining workflow, step and type
 * descriptors, the product instance, recipient details and two sets of communication settings with
 * timestamps and an error text; it has no behaviour.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CommunicationWorkflowMessage
    {
        public int ActorId { get; set; }
        /// <summary>
        /// ApprovedAt and CompletedAt are nullable, but CreatedAt and SentAt are not, so an unset
        /// SentAt reads as default(DateTimeOffset) rather than null.
        /// </summary>
        public DateTimeOffset? ApprovedAt { get; set; }
        public CommunicationSettings CommunicationSettings { get; set; }
        public DateTimeOffset? CompletedAt { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public string Error { get; set; }
        public int Id { get; set; }
        public CommunicationSettings OnDoneCommunicationSettings { get; set; }
        public int OrganizationalUnitId { get; set; }
        public ProductInstanceDescriptor ProductInstanceDescriptor { get; set; }
        public string ProductInstanceSerialNumber { get; set; }
        public int? QueuedMessageId { get; set; }
        public RecipientCommunicationInfo RecipientCommunicationInfo { get; set; }
        public DateTimeOffset SentAt { get; set; }
        public CommunicationWorkflowStepState StepState { get; set; }
        public int WorkflowId { get; set; }
        public Qualara.Core.Contract.Api.EntityDescriptor WorkflowStepDescriptor { get; set; }
        public Qualara.Core.Contract.Api.EntityDescriptor WorkflowTypeDescriptor { get; set; }
    }
}
