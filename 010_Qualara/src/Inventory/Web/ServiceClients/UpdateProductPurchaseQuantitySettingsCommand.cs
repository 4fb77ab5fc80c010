/*
 * Command returning Unit that sets the minimum and maximum purchase quantities, a nullable
 * delivery packet size and its warning flag for one product. It can also name an organizational
 * unit through an Optional field. Its IMayDependOnInputCommand interface ties it to a
 * ProductUpdateResult input.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateProductPurchaseQuantitySettingsCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<ProductUpdateResult>
    {
        public int? DeliveryPacketSize { get; set; }
        public required int MaxQuantity { get; set; }
        public required int MinQuantity { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required int ProductId { get; set; }
        public bool WarnIfDeliveryPacketSizeIsNotMet { get; set; }
    }
}
