using Qualara.Core.Contract.Api.Attributes;

using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Asynchronous form of the login security client, extending the blocking interface.
    /// PropagateFilteredIpAddressesAsync is documented as pushing the filtered addresses to all
    /// nodes. Callers may need to invoke it after create, update or delete of a filtered address
    /// for the change to reach every node. The shown contract does not say that propagation happens
    /// automatically.
    /// </summary>
    public interface ILoginSecurityApiServiceAsyncClient : ILoginSecurityApiServiceClient
    {
        /// <summary>
        /// Gets login security settings.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Login Security settings.</returns>
        [MustUseReturnValue]
        Task<Response<LoginSecuritySettings>> GetLoginSecurityAsync(GetLoginSecurityRequest request);

        /// <summary>
        /// Change login security settings.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateLoginSecurityAsync(UpdateLoginSecurityCommand command);

        /// <summary>
        /// Propegates filtered ip adresses to all nodes.
        /// </summary>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> PropagateFilteredIpAddressesAsync(PropagateFilteredIpAddressesCommand command);

        #region LoginAudit

        /// <summary>
        /// Gets a page of login audits.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Login audits page.</returns>
        [MustUseReturnValue]
        Task<Response<LoginAuditOverviewsPage>> GetLoginAuditOverviewsPageAsync(GetLoginAuditOverviewsPageRequest request);

        #endregion

        #region FilteredIpAddress

        /// <summary>
        /// Gets the filtered ip addresses.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>List of dilterd ip addresses.</returns>
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<FilteredIpAddress>>> GetFilteredIpAddressesAsync(GetFilteredIpAddressesRequest request);

        /// <summary>
        /// Checks if the ip address is unique.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Is unique.</returns>
        [MustUseReturnValue]
        Task<Response<bool>> IsFilteredIpAddressUniqueAsync(IsFilteredIpAddressUniqueRequest request);

        /// <summary>
        /// Creates filtered ip address.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> CreateFilteredIpAddressAsync(CreateFilteredIpAddressCommand command);

        /// <summary>
        /// Updates filtered ip address.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateFilteredIpAddressAsync(UpdateFilteredIpAddressCommand command);

        /// <summary>
        /// Deletes filtered ip address.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> DeleteFilteredIpAddressAsync(DeleteFilteredIpAddressCommand command);

        #endregion
    }
}
