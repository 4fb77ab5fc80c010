/*
 * Lower-case snake_case system names for payment options. Eight of the eleven PaymentOptionType
 * members have a same-named constant here; NotIntegrated, ForeignCurrency and VippsEPayment do
 * not.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public static class PaymentOptionSystemNames
{
    public const string Cash = "cash";
    public const string CreditCard = "credit_card";
    public const string DebtorAccount = "debtor_account";
    public const string GiftCard = "gift_card";
    public const string LoyaltyPoints = "loyalty_points";
    public const string MobilePay = "mobile_pay";
    public const string RefundCoupon = "refund_coupon";
    public const string Voucher = "voucher";
}
