using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Creates a Vipps Merchant Callback QR code for a given Vipps Sales Unit:
/// https://developer.vippsmobilepay.com/docs/APIs/epayment-api/merchant-callback-api#vipps-merchant-callback-qr
/// </summary>
/// <remarks>
/// Handled by <see cref="CreateVippsMerchantCallbackQrCommandHandler"/>
/// </remarks>
public class CreateVippsMerchantCallbackQrCommand : ICommand
{
    /// <summary>
    /// <see cref="VippsMerchantCallbackQr.LocationDescription"/>
    /// </summary>
    public required string LocationDescription { get; set; }

    /// <summary>
    /// The sales unit that operates integrated payment terminals
    /// </summary>
    public required int VippsSalesUnitId { get; set; }
}
