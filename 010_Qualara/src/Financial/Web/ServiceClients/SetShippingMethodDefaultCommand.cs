/*
 * Command that names the shipping method to make default. Its result type is Unit, so it returns
 * no payload.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class SetShippingMethodDefaultCommand : ICommandWithResult<Unit>
{
    public required int ShippingMethodId { get; set; }
}
