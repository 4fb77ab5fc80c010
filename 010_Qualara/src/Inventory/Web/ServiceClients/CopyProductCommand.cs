/*
 * Copies a product by required id, with an Optional Identifier; result type is
 * ProductUpdateResult.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CopyProductCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<ProductUpdateResult>
    {
        public Qualara.Core.Contract.Api.Optional<string> Identifier { get; set; }
        public required int ProductId { get; set; }
    }
}
