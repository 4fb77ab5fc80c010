/*
 * Declares the synchronous contract for product attribute definitions. It covers create, update
 * and delete, and reads by request, by system name, as a list and as usages, plus a system-name
 * uniqueness check and a missing-inventory-attributes query, each returning a Response marked
 * MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IProductAttributeApiServiceClient
    {
        /// <summary>
        /// Only an int comes back, not the created ProductAttribute, so a caller needing the full
        /// record must read it with another call.
        /// </summary>
        [MustUseReturnValue]
        Response<int> CreateProductAttribute(CreateProductAttributeCommand command);

        /// <summary>
        /// A delete reports a DeleteResultCode rather than Unit, so callers have a code to check
        /// beyond the Response itself.
        /// </summary>
        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteProductAttribute(DeleteProductAttributeCommand command);

        [MustUseReturnValue]
        Response<GetResult<MissingInventoryAttributesModel>> GetMissingInventoryAttributes(GetMissingInventoryAttributesRequest request);

        [MustUseReturnValue]
        Response<ProductAttribute> GetProductAttribute(GetProductAttributeRequest request);

        [MustUseReturnValue]
        Response<GetResult<ProductAttribute>> GetProductAttributeBySystemName(GetProductAttributeBySystemNameRequest request);

        [MustUseReturnValue]
        Response<IList<ProductAttribute>> GetProductAttributes(GetProductAttributesRequest request);

        [MustUseReturnValue]
        Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductAttributeUsageKind>>> GetProductAttributeUsage(GetProductAttributeUsageRequest request);

        [MustUseReturnValue]
        Response<bool> IsProductAttributeSystemNameUnique(IsProductAttributeSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateProductAttribute(UpdateProductAttributeCommand command);
    }
}
