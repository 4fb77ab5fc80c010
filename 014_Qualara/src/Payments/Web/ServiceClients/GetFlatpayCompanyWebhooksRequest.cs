/*
 * Request contract that names one Flatpay company by a required integer id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetFlatpayCompanyWebhooksRequest : IRequest
{
    public required int FlatpayCompanyId { get; set; }
}
