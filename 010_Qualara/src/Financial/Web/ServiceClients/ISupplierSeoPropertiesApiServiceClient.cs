/*
 * Declares the synchronous operations on supplier SEO properties. Creation returns an int in its
 * Response, the single get wraps a GetResult, and update returns Unit.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

/// <summary>
/// Service client interface for SupplierSeoProperties API operations
/// </summary>
public interface ISupplierSeoPropertiesApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateSupplierSeoProperties(CreateSupplierSeoPropertiesCommand command);

    [MustUseReturnValue]
    Response<GetResult<SupplierSeoProperties>> GetSupplierSeoProperties(GetSupplierSeoPropertiesRequest request);

    /// <summary>
    /// Unlike the other members, this returns a ResponseList, with each SupplierSeoProperties entry
    /// paired to an int key.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<KeyedResult<int, SupplierSeoProperties>> GetSuppliersSeoProperties(GetSuppliersSeoPropertiesRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateSupplierSeoProperties(UpdateSupplierSeoPropertiesCommand command);
}
