using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    //Note: Make sure that on server side UpdateOrganizationalUnitCommand Command is added into the IMayDependOnInputCommand<int>
    //Because it has a TrusteeId as an input and the permission check is done in this input trustee object and not in the own object
    public class UpdateOrganizationalUnitCommand
        : ICommandWithResult<Unit>, IMayDependOnInputCommand<int>
    {
        /// <summary>
        /// ModelUpdates starts empty, so a command with no updates carries an empty list rather
        /// than null.
        /// </summary>
        public UpdateOrganizationalUnitCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<OrganizationalUnit>>();
        }

        public required int EntityId { get; set; }
        public List<IModelUpdateContract<OrganizationalUnit>> ModelUpdates { get; set; }
    }
}
