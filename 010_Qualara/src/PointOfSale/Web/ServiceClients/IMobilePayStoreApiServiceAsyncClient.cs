/*
 * Declares the Task-returning form of the mobile pay store client. Each method takes the same
 * request or command type as its blocking counterpart in the base interface. It wraps the same
 * Response payload in a Task.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IMobilePayStoreApiServiceAsyncClient : IMobilePayStoreApiServiceClient
{
    [MustUseReturnValue]
    public Task<Response<MobilePayStorePageResult>> GetMobilePayStorePageAsync(
        GetMobilePayStorePageRequest request);

    [MustUseReturnValue]
    public Task<Response<GetResult<MobilePayStore>>> GetMobilePayStoreAsync(
        GetMobilePayStoreRequest request);

    /// <summary>
    /// Setting and clearing the organizational unit both yield Response&lt;Unit&gt;, so the outcome
    /// is carried by the Response wrapper rather than by a returned value.
    /// </summary>
    [MustUseReturnValue]
    public Task<Response<Unit>> SetMobilePayStoreOrganizationalUnitAsync(
        SetMobilePayStoreOrganizationalUnitCommand command);

    [MustUseReturnValue]
    public Task<Response<Unit>> ClearMobilePayStoreOrganizationalUnitAsync(
        ClearMobilePayStoreOrganizationalUnitCommand command);

    [MustUseReturnValue]
    public Task<Response<Unit>> SynchronizeMobilePayStoresAsync(
        SynchronizeMobilePayStoresCommand command);
}
