using Qualara.Accounting.Web.ServiceClients;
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
    /// in-process store (cash, Swish, invoice), needs the online flow
    /// (card, gift card, voucher, Vipps), or is not supported yet
    /// (anything else).
    /// </summary>
    public static CommandAvailability Availability(this PaymentOptionType type)
    {
        // Types not named here, gift certificates among them, fall to NotYet, so a new backend
        // type stays untenderable until it is added.
        return type switch
        {
            PaymentOptionType.Cash or PaymentOptionType.Swish
                or PaymentOptionType.Invoice => CommandAvailability.Available,
            PaymentOptionType.Card or PaymentOptionType.GiftCard
                or PaymentOptionType.Voucher or PaymentOptionType.Vipps
                    => CommandAvailability.OnlineOnly,
            _ => CommandAvailability.NotYet,
        };
    }

    /// <summary>
    /// This payment-option type's <see cref="PaymentKind"/>: cash, Swish and
    /// gift certificates map to their own kinds, gift cards and vouchers have
    /// none, and every other type is recorded as
    /// <see cref="PaymentKind.External"/>.
    /// </summary>
    public static PaymentKind? ToPaymentKind(this PaymentOptionType type)
    {
        // Card, invoice, Vipps and any new type all fall to External, while gift cards and
        // vouchers yield null, so callers must handle a missing kind.
        return type switch
        {
            PaymentOptionType.Cash => PaymentKind.Cash,
            PaymentOptionType.Swish => PaymentKind.Swish,
            PaymentOptionType.GiftCertificate => PaymentKind.GiftCertificate,
            PaymentOptionType.GiftCard or PaymentOptionType.Voucher => null,
            _ => PaymentKind.External,
        };
    }
}
