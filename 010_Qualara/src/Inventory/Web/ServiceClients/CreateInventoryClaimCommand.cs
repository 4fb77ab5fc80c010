/*
 * Creates an inventory claim for a product in an organizational unit, with required quantity,
 * sales price, reason text and source reference; instance, variant, cost price and customer
 * reference are Optional, and the result carries a claim id and result code.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateInventoryClaimCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<CreateInventoryClaimResult>
    {
        public Qualara.Core.Contract.Api.Optional<decimal> CostPrice { get; set; }

        public Qualara.Core.Contract.Api.Optional<ClaimOwnerReferenceModel> CustomerReference { get; set; }

        public required int OrganizationalUnitId { get; set; }

        public required int ProductId { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> ProductInstanceId { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> ProductVariantId { get; set; }

        public required decimal Quantity { get; set; }

        public required string ReasonText { get; set; }

        public required decimal SalesPrice { get; set; }

        public required ClaimSourceReferenceModel SourceReference { get; set; }
    }
}
