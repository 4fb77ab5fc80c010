/*
 * Request contract that identifies the Flatpay company whose terminals are queried, by required
 * id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetFlatpayTerminalsRequest : IRequest
{
    public required int FlatpayCompanyId { get; set; }
}
