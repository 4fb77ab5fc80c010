using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Blocking client for organizational units. IsOrganizationalUnitDisplayNameUnique is a
    /// separate query from create and update, so a name can become taken between the check and the
    /// write. The parent chain query returns an ordered read-only list.
    /// </summary>
    public interface IOrganizationalUnitApiServiceClient
    {
        /// <summary>
        /// Creates an organizational unit.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Id of the created organizational unit.</returns>
        [MustUseReturnValue]
        Response<int> CreateOrganizationalUnit(CreateOrganizationalUnitCommand command);

        /// <summary>
        /// Updates an organizational unit.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> UpdateOrganizationalUnit(UpdateOrganizationalUnitCommand command);

        /// <summary>
        /// Gets accessible organizational units for a user.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>List of accessible organizational units.</returns>
        [MustUseReturnValue]
        Response<IList<OrganizationalUnit>> GetAccessibleOrganizationalUnits(GetAccessibleOrganizationalUnitsRequest request);

        /// <summary>
        /// Gets organizational unit parent chain.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Response data with requested organizational units.</returns>
        [MustUseReturnValue]
        Response<IReadOnlyList<OrganizationalUnit>> GetOrganizationalUnitsParentChain(GetOrganizationalUnitsParentChainRequest request);

        /// <summary>
        /// Gets organizational units.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Organizational unit list.</returns>
        [MustUseReturnValue]
        Response<IList<OrganizationalUnit>> GetOrganizationalUnits(GetOrganizationalUnitsRequest request);

        /// <summary>
        /// Checks if organizational unit display name is unique.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Is unique.</returns>
        [MustUseReturnValue]
        Response<bool> IsOrganizationalUnitDisplayNameUnique(IsOrganizationalUnitDisplayNameUniqueRequest request);

        /// <summary>
        /// Archive organizational unit.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> ArchiveOrganizationalUnit(ArchiveOrganizationalUnitCommand command);
    }
}
