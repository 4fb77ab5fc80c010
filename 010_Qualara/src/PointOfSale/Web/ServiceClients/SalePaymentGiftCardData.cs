/*
 * Links a payment to a gift card by id and identifier, plus the id of the withdrawal made from
 * that card.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SalePaymentGiftCardData Id={Id}")]
public class SalePaymentGiftCardData {
    public int GiftCardId { get; set; }
    public string GiftCardIdentifier { get; set; }
    public int GiftCardWithdrawId { get; set; }
    public int Id { get; set; }

    public SalePaymentGiftCardData() { }

}
