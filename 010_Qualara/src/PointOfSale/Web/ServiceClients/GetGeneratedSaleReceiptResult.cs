/*
 * Holds a generated sale receipt string; the gift card texts, signed receipt and refund coupon are
 * wrapped in Optional, unlike Receipt.
 */
using System.Collections.Generic;
using Qualara.PointOfSale.Web.ServiceClients;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetGeneratedSaleReceiptResult
    {
        public Optional<IReadOnlyList<string>> GiftCards { get; set; }

        public string Receipt { get; set; }

        public Optional<string> ReceiptWithSignature { get; set; }

        public Optional<string> RefundCoupon { get; set; }
    }
}
