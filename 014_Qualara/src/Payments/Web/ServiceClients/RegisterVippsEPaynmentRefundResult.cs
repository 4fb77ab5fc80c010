/*
 * Refund registration outcome: a success flag, a result code, a refund id and a nullable error
 * message. Each field is independent of the others.
 */
namespace Qualara.Payments.Web.ServiceClients;

public class RegisterVippsEPaynmentRefundResult
{
    public string? ErrorMessage { get; set; }

    public bool IsSuccess { get; set; }

    public int RefundId { get; set; }

    public RegisterVippsEPaynmentRefundResultResultCode ResultCode { get; set; }
}
