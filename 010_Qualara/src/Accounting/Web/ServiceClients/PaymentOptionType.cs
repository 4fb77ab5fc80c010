/*
 * Payment option kinds numbered in declaration order, so MobilePay is 1 and VippsEPayment is 11.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum PaymentOptionType
{
    MobilePay = 1,
    Cash,
    CreditCard,
    Voucher,
    GiftCard,
    DebtorAccount,
    NotIntegrated,
    RefundCoupon,
    ForeignCurrency,
    LoyaltyPoints,
    VippsEPayment,
}
