/*
 * Draft update for a purchase product instance in which every member is wrapped in Optional and
 * none is required, so an empty initializer compiles. Every inner type is nullable except
 * IsSerialNumberAutomaticallyGenerated and UniqueId, which hold a plain bool and Guid.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddPurchaseProductInstanceDraftModelUpdate : IPurchaseProductInstanceDraftsModelUpdate
    {
        /// <summary>
        /// Optional of a nullable list, so the inner value itself may be null.
        /// </summary>
        public Optional<IList<IPurchaseProductInstanceDraftAttributeValueUpdate>?> AttributeUpdates { get; set; }
        public Optional<string?> Barcode { get; set; }
        public Optional<int?> CommunicationWorkflowTypeId { get; set; }
        public Optional<string?> DisplayName { get; set; }
        public Optional<string?> ExternalNumber { get; set; }
        public Optional<string?> Identifier { get; set; }
        public Optional<bool?> IsSecondHand { get; set; }
        public Optional<bool> IsSerialNumberAutomaticallyGenerated { get; set; }
        public Optional<bool?> IsUsed { get; set; }
        public Optional<string?> RegistrationNumber { get; set; }
        public Optional<string?> SerialNumber { get; set; }
        public Optional<Guid> UniqueId { get; set; }
    }
}
