/*
 * Command returning Unit that applies model updates to one product supplier and can name an
 * organizational unit through an Optional field. Like other product commands here, it may depend
 * on a ProductUpdateResult input.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateProductSupplierCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<ProductUpdateResult>
    {
        public required int EntityId { get; set; }
        public List<IModelUpdateContract<ProductSupplier>> ModelUpdates { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }


        public UpdateProductSupplierCommand()
        {
            // The list starts empty rather than null.
            ModelUpdates = [];
        }
    }
}
