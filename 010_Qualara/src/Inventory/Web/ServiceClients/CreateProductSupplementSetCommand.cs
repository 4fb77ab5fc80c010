/*
 * Requests a product supplement set and returns no result; DisplayName, SystemName and the
 * ModelUpdates list are all required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductSupplementSetCommand : ICommand
    {
        public required string DisplayName { get; set; }
        public required System.Collections.Generic.IList<IModelUpdateContract<ProductSupplementSet>> ModelUpdates { get; set; }
        public required string SystemName { get; set; }
    }
}
