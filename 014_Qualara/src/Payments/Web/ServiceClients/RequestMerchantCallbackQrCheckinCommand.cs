/*
 * Command that names one Vipps merchant callback QR by required id, for a check-in request.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class RequestMerchantCallbackQrCheckinCommand : ICommand
{
    public required int MerchantCallbackQrId { get; set; }
}
