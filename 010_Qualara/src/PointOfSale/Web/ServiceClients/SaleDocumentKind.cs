/*
 * Document kind flags. Receipt | GiftCard gives 9, and no member has the value 0.
 */
using System;

namespace Qualara.PointOfSale.Web.ServiceClients
{
	[Flags]
	public enum SaleDocumentKind
	{
		Receipt = 1,
		ReceiptWithSignature = 2,
		RefundCoupon = 4,
		GiftCard = 8
	}
}
