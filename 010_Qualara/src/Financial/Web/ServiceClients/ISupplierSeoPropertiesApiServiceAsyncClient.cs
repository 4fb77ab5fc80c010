/*
 * Adds Task-returning counterparts to the synchronous supplier SEO properties client it extends,
 * so an implementation must supply both the blocking and the awaitable form of create, get, bulk
 * get and update. Each async method keeps the parameter type and payload of its synchronous twin
 * and only adds the Task wrapper.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

/// <summary>
/// Async service client interface for SupplierSeoProperties API operations
/// </summary>
public interface ISupplierSeoPropertiesApiServiceAsyncClient : ISupplierSeoPropertiesApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateSupplierSeoPropertiesAsync(CreateSupplierSeoPropertiesCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<SupplierSeoProperties>>> GetSupplierSeoPropertiesAsync(GetSupplierSeoPropertiesRequest request);

    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, SupplierSeoProperties>>> GetSuppliersSeoPropertiesAsync(GetSuppliersSeoPropertiesRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSupplierSeoPropertiesAsync(UpdateSupplierSeoPropertiesCommand command);
}
