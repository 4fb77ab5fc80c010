/*
 * Asynchronous client for connections tied to stock organizational units that extends the
 * synchronous interface, so every call exists in both forms. It covers delete, lookups by ID, by
 * stock unit or as a page, the authentication info, the list of accessible unit IDs, and update.
 * It can also mark a connection's refresh token expired.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IEBikeConnectConnectionApiServiceAsyncClient : IEBikeConnectConnectionApiServiceClient
    {
        /// <summary>
        /// Delete reports a DeleteResultCode payload rather than Unit.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteEBikeConnectConnectionAsync(DeleteEBikeConnectConnectionCommand command);

        /// <summary>
        /// Returns only the int IDs of accessible stock organizational units that have connections,
        /// as an IList.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<int>>> GetAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnectionsAsync(GetAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnectionsRequest request);

        /// <summary>
        /// Authentication info comes from its own request, separate from the connection lookups.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<EBikeConnectAuthenticationInfo>> GetEBikeConnectAuthenticationInfoAsync(GetEBikeConnectAuthenticationInfoRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<EBikeConnectConnection>>> GetEBikeConnectConnectionAsync(GetEBikeConnectConnectionRequest request);

        /// <summary>
        /// This lookup keys on the stock organizational unit. The call above uses its own request
        /// type, and both wrap the connection in GetResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<EBikeConnectConnection>>> GetEBikeConnectConnectionByStockOrganizationalUnitAsync(GetEBikeConnectConnectionByStockOrganizationalUnitRequest request);

        [MustUseReturnValue]
        Task<Response<EBikeConnectConnectionPagedResult>> GetEBikeConnectConnectionPageAsync(GetEBikeConnectConnectionPageRequest request);

        /// <summary>
        /// Marking the refresh token expired and updating a connection both carry Unit, so only the
        /// Response reports the outcome.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> MarkEBikeConnectConnectionRefreshTokenExpiredAsync(MarkEBikeConnectConnectionRefreshTokenExpiredCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateEBikeConnectConnectionAsync(UpdateEBikeConnectConnectionCommand command);
    }
}
