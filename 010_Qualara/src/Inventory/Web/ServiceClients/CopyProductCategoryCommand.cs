/*
 * Copies a product category under a new display name and identifier, all required; its declared
 * result type is int.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CopyProductCategoryCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
    {
        public required string CopyCategoryDisplayName { get; set; }
        public required string CopyCategoryIdentifier { get; set; }
        public required int ProductCategoryId { get; set; }
    }
}
