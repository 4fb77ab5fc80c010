/*
 * Holds one refund coupon row read from the external source.
 */
using System;

namespace Qualara.SyncTool.Actions.RefundCouponsImportAction
{
    public class ExternalRefundCoupon
    {
        public string Identifier = "";
        public decimal Amount;
        public DateTime? SoldAt;
    }
}
