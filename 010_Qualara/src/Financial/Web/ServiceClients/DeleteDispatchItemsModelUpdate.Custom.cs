/*
 * Update for a Dispatch that lists the ids of the items to delete.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeleteDispatchItemsModelUpdate : IModelUpdateContract<Dispatch>
    {
        public required IReadOnlyList<int> IdsToDelete { get; set; }
    }
}
