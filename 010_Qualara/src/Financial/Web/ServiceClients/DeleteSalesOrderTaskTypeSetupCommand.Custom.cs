/*
 * Request to delete a sales order task type setup by id, with Unit as its result.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeleteSalesOrderTaskTypeSetupCommand : ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public required int TaskTypeSetupId { get; set; }
    }
}
