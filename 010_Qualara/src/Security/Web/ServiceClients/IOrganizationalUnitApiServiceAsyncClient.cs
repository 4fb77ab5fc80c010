using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Asynchronous form of the organizational unit client, extending the blocking interface. Units
    /// are archived rather than deleted, and no delete operation appears in this contract. Create
    /// returns the new unit's id as an int.
    /// </summary>
    public interface IOrganizationalUnitApiServiceAsyncClient : IOrganizationalUnitApiServiceClient
    {
        /// <summary>
        /// Creates an organizational unit.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Id of the created organizational unit.</returns>
        [MustUseReturnValue]
        Task<Response<int>> CreateOrganizationalUnitAsync(CreateOrganizationalUnitCommand command);

        /// <summary>
        /// Updates an organizational unit.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateOrganizationalUnitAsync(UpdateOrganizationalUnitCommand command);

        /// <summary>
        /// Gets accessible organizational units for a user.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>List of accessible organizational units.</returns>
        [MustUseReturnValue]
        Task<Response<IList<OrganizationalUnit>>> GetAccessibleOrganizationalUnitsAsync(GetAccessibleOrganizationalUnitsRequest request);

        /// <summary>
        /// Gets organizational unit parent chain.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Response data with requested organizational units.</returns>
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<OrganizationalUnit>>> GetOrganizationalUnitsParentChainAsync(GetOrganizationalUnitsParentChainRequest request);

        /// <summary>
        /// Gets organizational units.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Organizational unit list.</returns>
        [MustUseReturnValue]
        Task<Response<IList<OrganizationalUnit>>> GetOrganizationalUnitsAsync(GetOrganizationalUnitsRequest request);

        /// <summary>
        /// Checks if organizational unit display name is unique.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Is unique.</returns>
        [MustUseReturnValue]
        Task<Response<bool>> IsOrganizationalUnitDisplayNameUniqueAsync(IsOrganizationalUnitDisplayNameUniqueRequest request);

        /// <summary>
        /// Archive organizational unit.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> ArchiveOrganizationalUnitAsync(ArchiveOrganizationalUnitCommand command);
    }
}
