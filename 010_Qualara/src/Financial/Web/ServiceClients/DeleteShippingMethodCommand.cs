/*
 * Request to delete one shipping method, identified by its id, declaring Unit as the type of its
 * result.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class DeleteShippingMethodCommand : ICommandWithResult<Unit>
{
    public required int ShippingMethodId { get; set; }
}
