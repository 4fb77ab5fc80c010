namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains the result of calling <see cref="IVippsEPaymentService.CreateEPaymentAsync"/>
/// </summary>
public class CreateVippsEPaymentResult
{
    /// <summary>
    /// Contains information about the reason for failure, e.g. exception details. Is empty if <see cref="IsSuccess"/> is true.
    /// </summary>
    public string? ErrorMessage { get; set; }

    /// <summary>
    /// Is the processing of Create ePayment successful?
    /// </summary>
    public bool IsSuccess { get; set; }

    /// <summary>
    /// Identifier of the <see cref="VippsEPayment"/>. Set to
    /// <see cref="VippsEPayment.LocalIdentifier"/>? when <see cref="IsSuccess"/> is true, 
    /// otherwise <see cref="VippsEPayment.LocalIdentifier"/> is null
    /// </summary>
    public int PaymentId { get; set; }

    /// <summary>
    /// Contains Vipps Create Payment API response codes 
    /// </summary>
    public CreateVippsEPaymentResultCode ResultCode { get; set; }
}
