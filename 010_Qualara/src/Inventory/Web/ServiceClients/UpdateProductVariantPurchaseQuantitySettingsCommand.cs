/*
 * Command returning Unit that sets a product variant's purchase quantity limits, delivery packet
 * size and warning flag. The variant is given by ProductVariantId and by an Optional temporary
 * identifier. It can be scoped to an organizational unit and may depend on a ProductUpdateResult
 * input.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateProductVariantPurchaseQuantitySettingsCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<ProductUpdateResult>
    {
        /// <summary>
        /// The value is required but nullable, so an initializer must assign it, even if only to
        /// null.
        /// </summary>
        public required int? DeliveryPacketSize { get; set; }
        public required int MaxQuantity { get; set; }
        public required int MinQuantity { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required int ProductVariantId { get; set; }
        public Optional<string> ProductVariantTemporaryIdentifier { get; set; }
        public required bool WarnIfDeliveryPacketSizeIsNotMet { get; set; }
    }
}
