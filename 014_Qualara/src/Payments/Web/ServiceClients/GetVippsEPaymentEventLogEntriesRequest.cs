/*
 * Request contract that names one Vipps e-payment by required PaymentId for its event log.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetVippsEPaymentEventLogEntriesRequest : IRequest
{
    public required int PaymentId { get; set; }
}
