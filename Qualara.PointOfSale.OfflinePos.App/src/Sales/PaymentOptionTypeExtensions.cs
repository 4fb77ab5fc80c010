using PaymentOptionType = Qualara.Accounting.Web.ServiceClients.PaymentOptionType;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// How the register treats each payment-option type the backend sends:
/// whether it can be tendered here and which payment kind it is recorded as.
/// </summary>
public static class PaymentOptionTypeExtensions
{
    /// <summary>
    /// Whether a payment-option row can be tendered straight off the
    /// in-process store (cash, MobilePay, debtor account), needs the online flow
    /// (card, gift card, voucher, Vipps), or is not supported yet
    /// (anything else).
    /// </summary>
    public static CommandAvailability Availability(this PaymentOptionType type)
    {
        // Types not named here fall to NotYet, so a new backend
        // type stays untenderable until it is added.
        return type switch
        {
            PaymentOptionType.Cash or PaymentOptionType.MobilePay
                or PaymentOptionType.DebtorAccount => CommandAvailability.Available,
            PaymentOptionType.CreditCard or PaymentOptionType.GiftCard
                or PaymentOptionType.Voucher or PaymentOptionType.VippsEPayment
                    => CommandAvailability.OnlineOnly,
            _ => CommandAvailability.NotYet,
        };
    }

    /// <summary>
    /// This payment-option type's <see cref="PaymentKind"/>: cash, MobilePay,
    /// card and debtor account map to their own kinds, gift cards, vouchers and
    /// refund coupons have none, and every other type is recorded as
    /// <see cref="PaymentKind.NotIntegrated"/>.
    /// </summary>
    public static PaymentKind? ToPaymentKind(this PaymentOptionType type)
    {
        // Vipps and any new type fall to NotIntegrated, while gift cards, vouchers and refund
        // coupons yield null, so callers must handle a missing kind.
        return type switch
        {
            PaymentOptionType.Cash => PaymentKind.Cash,
            PaymentOptionType.MobilePay => PaymentKind.MobilePay,
            PaymentOptionType.CreditCard => PaymentKind.Card,
            PaymentOptionType.DebtorAccount => PaymentKind.DebtorAccount,
            PaymentOptionType.GiftCard or PaymentOptionType.Voucher or PaymentOptionType.RefundCoupon => null,
            _ => PaymentKind.NotIntegrated,
        };
    }
}
