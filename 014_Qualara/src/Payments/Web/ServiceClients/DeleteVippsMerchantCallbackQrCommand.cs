using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Deletes a Vipps Merchant Callback QR code with the given local identifier:
/// https://developer.vippsmobilepay.com/docs/APIs/epayment-api/merchant-callback-api#vipps-merchant-callback-qr
/// </summary>
/// <remarks>
/// Handled by <see cref="DeleteVippsMerchantCallbackQrCommandHandler"/>
/// </remarks>
public class DeleteVippsMerchantCallbackQrCommand : ICommand
{
    /// <summary>
    /// <see cref="VippsMerchantCallbackQr.LocalIdentifier"/>
    /// </summary>
    public required int MerchantCallbackQrId { get; set; }
}
