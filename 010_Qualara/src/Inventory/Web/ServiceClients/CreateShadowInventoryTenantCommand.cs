/*
 * Requests a shadow inventory tenant named by TenantName and is answered with the shared
 * CreateResult type.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateShadowInventoryTenantCommand : ICommandWithResult<CreateResult>
    {
        /// <summary>
        /// ModelUpdates starts as an empty list, so TenantName is the only member a caller must
        /// set.
        /// </summary>
        public CreateShadowInventoryTenantCommand()
        {
            ModelUpdates = new System.Collections.Generic.List<IModelUpdateContract<ShadowInventoryTenant>>();
        }

        public List<IModelUpdateContract<ShadowInventoryTenant>> ModelUpdates { get; set; }
        public required string TenantName { get; set; }
    }
}
