/*
 * Declares the synchronous client contract for eBike Connect connections. It reads a single
 * connection, a connection by stock organizational unit, a page of connections and authentication
 * info, and it deletes, updates and marks a refresh token expired. Each member takes one request
 * or command object and returns its result inside a Response.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IEBikeConnectConnectionApiServiceClient
{
    [MustUseReturnValue] Response<DeleteResultCode> DeleteEBikeConnectConnection(DeleteEBikeConnectConnectionCommand command);
    /// <summary>
    /// Yields bare int IDs in an IList rather than connection objects.
    /// </summary>
    [MustUseReturnValue] Response<IList<int>> GetAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnections(GetAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnectionsRequest request);
    [MustUseReturnValue] Response<EBikeConnectAuthenticationInfo> GetEBikeConnectAuthenticationInfo(GetEBikeConnectAuthenticationInfoRequest request);
    [MustUseReturnValue] Response<GetResult<EBikeConnectConnection>> GetEBikeConnectConnection(GetEBikeConnectConnectionRequest request);
    [MustUseReturnValue] Response<GetResult<EBikeConnectConnection>> GetEBikeConnectConnectionByStockOrganizationalUnit(GetEBikeConnectConnectionByStockOrganizationalUnitRequest request);
    [MustUseReturnValue] Response<EBikeConnectConnectionPagedResult> GetEBikeConnectConnectionPage(GetEBikeConnectConnectionPageRequest request);
    /// <summary>
    /// Both mutating commands return Response&lt;Unit&gt;, so they carry no payload beyond the
    /// Response itself.
    /// </summary>
    [MustUseReturnValue] Response<Unit> MarkEBikeConnectConnectionRefreshTokenExpired(MarkEBikeConnectConnectionRefreshTokenExpiredCommand command);
    [MustUseReturnValue] Response<Unit> UpdateEBikeConnectConnection(UpdateEBikeConnectConnectionCommand command);
}
