namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains the result of calling <see cref="IVippsEPaymentService.CaptureEPaymentAsync"/>
/// </summary>
public class CaptureVippsEPaymentResult
{
    /// <summary>
    /// Contains information about the reason for failure, e.g. exception details. Is empty if <see cref="IsSuccess"/> is true.
    /// </summary>
    public string? ErrorMessage { get; set; }

    /// <summary>
    /// Is the processing of Capture ePayment successful?
    /// </summary>
    public bool IsSuccess { get; set; }

    /// <summary>
    /// Contains the result code of calling <see cref="IVippsEPaymentService.CaptureEPaymentAsync"/>
    /// </summary>
    public CaptureVippsEPaymentResultCode ResultCode { get; set; }
}
