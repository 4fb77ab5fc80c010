using Qualara.Core.Contract.Api.Attributes;

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Blocking client for login security settings, login audits and IP filtering.
    /// IsFilteredIpAddressUnique is a separate query, so a caller that checks uniqueness before
    /// creating can still race against another writer. The create call's own Response must still be
    /// checked. The filtered address list comes back read-only.
    /// </summary>
    public interface ILoginSecurityApiServiceClient
    {
        /// <summary>
        /// Gets login security settings.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Login Security settings.</returns>
        [MustUseReturnValue]
        Response<LoginSecuritySettings> GetLoginSecurity(GetLoginSecurityRequest request);

        /// <summary>
        /// Change login security settings.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> UpdateLoginSecurity(UpdateLoginSecurityCommand command);

        /// <summary>
        /// Propegates filtered ip adresses to all nodes.
        /// </summary>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> PropagateFilteredIpAddresses(PropagateFilteredIpAddressesCommand command);

        #region LoginAudit

        /// <summary>
        /// Gets a page of login audits.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Login audits page.</returns>
        [MustUseReturnValue]
        Response<LoginAuditOverviewsPage> GetLoginAuditOverviewsPage(GetLoginAuditOverviewsPageRequest request);

        #endregion

        #region FilteredIpAddress

        /// <summary>
        /// Gets the filtered ip addresses.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>List of dilterd ip addresses.</returns>
        [MustUseReturnValue]
        Response<IReadOnlyList<FilteredIpAddress>> GetFilteredIpAddresses(GetFilteredIpAddressesRequest request);

        /// <summary>
        /// Checks if the ip address is unique.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Is unique.</returns>
        [MustUseReturnValue]
        Response<bool> IsFilteredIpAddressUnique(IsFilteredIpAddressUniqueRequest request);

        /// <summary>
        /// Creates filtered ip address.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> CreateFilteredIpAddress(CreateFilteredIpAddressCommand command);

        /// <summary>
        /// Updates filtered ip address.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> UpdateFilteredIpAddress(UpdateFilteredIpAddressCommand command);

        /// <summary>
        /// Deletes filtered ip address.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> DeleteFilteredIpAddress(DeleteFilteredIpAddressCommand command);

        #endregion
    }
}
