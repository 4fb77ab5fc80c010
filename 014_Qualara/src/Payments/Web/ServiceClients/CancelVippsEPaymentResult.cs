namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains the result of calling <see cref="IVippsEPaymentService.CancelEPaymentAsync"/>
/// </summary>
public class CancelVippsEPaymentResult
{
    /// <summary>
    /// Contains information about the reason for failure, e.g. exception details. Is empty if <see cref="IsSuccess"/> is true.
    /// </summary>
    public string? ErrorMessage { get; set; }

    /// <summary>
    /// Is the processing of Cancel ePayment successful?
    /// </summary>
    public bool IsSuccess { get; set; }

    /// <summary>
    /// Contains the result code of calling <see cref="IVippsEPaymentService.CancelEPaymentAsync"/>
    /// </summary>
    public CancelVippsEPaymentResultCode ResultCode { get; set; }
}
