/*
 * Declares the blocking mobile pay store client: a paged listing, a single lookup wrapped in
 * GetResult, two organizational-unit changes and a synchronization command, each returning its
 * payload inside a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IMobilePayStoreApiServiceClient
{
    /// <summary>
    /// The async interface extends this one and repeats every call with an Async suffix, so a
    /// signature change here must be matched there.
    /// </summary>
    [MustUseReturnValue]
    public Response<MobilePayStorePageResult> GetMobilePayStorePage(
        GetMobilePayStorePageRequest request);

    [MustUseReturnValue]
    public Response<GetResult<MobilePayStore>> GetMobilePayStore(
        GetMobilePayStoreRequest request);

    [MustUseReturnValue]
    public Response<Unit> SetMobilePayStoreOrganizationalUnit(
        SetMobilePayStoreOrganizationalUnitCommand command);

    [MustUseReturnValue]
    public Response<Unit> ClearMobilePayStoreOrganizationalUnit(
        ClearMobilePayStoreOrganizationalUnitCommand command);

    [MustUseReturnValue]
    public Response<Unit> SynchronizeMobilePayStores(
        SynchronizeMobilePayStoresCommand command);
}
