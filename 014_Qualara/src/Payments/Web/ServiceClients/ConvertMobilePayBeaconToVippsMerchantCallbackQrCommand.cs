using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Converts MobilePay Beacon ID to a Vipps Merchant Callback QR code:
/// https://developer.vippsmobilepay.com/docs/APIs/epayment-api/merchant-callback-api#vipps-merchant-callback-qr
/// </summary>
/// <remarks>
/// Handled by <see cref="ConvertMobilePayBeaconToVippsMerchantCallbackQrCommandHandler"/>
/// </remarks>
public class ConvertMobilePayBeaconToVippsMerchantCallbackQrCommand : ICommand
{
    /// <summary>
    /// <see cref="VippsMerchantCallbackQr.LocationDescription"/>
    /// </summary>
    public required string LocationDescription { get; set; }

    /// <summary>
    /// MobilePay Beacon ID, same as <see cref="ApiBeacon.SerialNumber"/>
    /// </summary>
    public required string MobilePayBeaconId { get; set; }

    /// <summary>
    /// The sales unit that operates the source beacon
    /// </summary>
    public required int VippsSalesUnitId { get; set; }
}
