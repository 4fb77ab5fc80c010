/*
 * Day bounds: both cash discount days and payment due days range from 0 to 365.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public static class PaymentTermConstants
{
    public const int MaxCashDiscountDays = 365;
    public const int MaxPaymentDueDays = 365;
    public const int MinCashDiscountDays = 0;
    public const int MinPaymentDueDays = 0;
}
