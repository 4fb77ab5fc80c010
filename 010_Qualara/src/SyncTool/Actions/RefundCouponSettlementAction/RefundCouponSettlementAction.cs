/*
 * Builds settlement entries for refund coupon withdraws so that the base settlement action can
 * turn them into invoices and purchase invoices. For each customer organizational unit, all refund
 * coupons are loaded page by page. Each coupon's withdraws are then flattened and filtered by
 * state, kind, registration time, organizational unit pairing and date range. Every surviving
 * withdraw becomes one SettlementEntry that links the coupon's unit as customer with the
 * withdraw's unit as supplier. The four format properties supply the resource strings the base
 * uses to word keys, periods and line texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.SettlementActions;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Resource = Qualara.SyncTool.Properties.Resource;

namespace Qualara.SyncTool.Actions.RefundCouponSettlementAction
{
    public class RefundCouponSettlementAction : BaseSettlementAction
    {
        /// <summary>
        /// Only point-of-sale and manual withdraws are settled; a withdraw of any other kind is
        /// skipped in IsEligibleWithdraw.
        /// </summary>
        private static readonly HashSet<RefundCouponWithdrawKind> SupportedWithdrawKinds = new HashSet<RefundCouponWithdrawKind>
        {
            RefundCouponWithdrawKind.PosSale,
            RefundCouponWithdrawKind.Manual,
        };

        private readonly IRefundCouponApiServiceClient _refundCouponApiServiceClient;

        public override string ActionName { get; } = "Refund Coupon Settlement";

        public RefundCouponSettlementAction(ModelController modelController) : base(modelController)
        {
            // The client is resolved from the container once, when the action is built, and reused
            // for every page request.
            _refundCouponApiServiceClient = AppContainer.Resolve<IRefundCouponApiServiceClient>();
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionRefundCouponSettlement;
        }

        protected override string InvoiceKeyFormat => Resource.RefundCouponSettlementInvoiceKey;
        protected override string PurchaseInvoiceKeyFormat => Resource.RefundCouponSettlementPurchaseInvoiceKey;
        protected override string InvoiceDatePeriodFormat => Resource.RefundCouponSettlementInvoceDatePeriode;
        protected override string LineSpecificationFormat => Resource.RefundCouponSettlementLineSpecification;

        /// <summary>
        /// Reports progress twice through AddToJobResult: once with the number of units to read and
        /// once with the number of coupons found.
        /// </summary>
        protected override IList<SettlementEntry> GetEligibleEntries(Range<DateTimeOffset?> range)
        {
            IList<int> customerOuIds = CustomerOuIds;

            AddToJobResult(string.Format(Resource.StatusRefundCouponSettlementReadingCoupons, customerOuIds.Count));

            var refundCoupons = new List<RefundCoupon>();

            // One paged request series runs per customer unit, so coupons are filtered on the
            // server by OrganizationalUnitId; with no units, the coupon list stays empty and no
            // entries are returned.
            foreach (var customerOuId in customerOuIds)
            {
                refundCoupons.AddRange(
                    EntityByPageRetriever.GetByPages(args => new GetRefundCouponPageRequest
                        {
                            Count = args.Count,
                            Offset = args.Offset,
                            OrganizationalUnitId = Optional.New(customerOuId),
                        },
                        request => _refundCouponApiServiceClient.GetRefundCouponPage(request).UnwrapValue()));
            }

            AddToJobResult(string.Format(Resource.StatusRefundCouponSettlementCouponsRead, refundCoupons.Count));

            // A coupon with a null Withdraws list contributes nothing. A coupon with three
            // eligible withdraws yields three entries that share the same VoucherIdentifier and
            // VoucherAmount.
            return refundCoupons
                .SelectMany(refundCoupon =>
                    (refundCoupon.Withdraws ?? new List<RefundCouponWithdraw>())
                        .Where(withdraw => IsEligibleWithdraw(refundCoupon, withdraw, range))
                        .Select(withdraw => new SettlementEntry
                        {
                            VoucherIdentifier = refundCoupon.Identifier,
                            VoucherTypeName = refundCoupon.Kind.ToString(),
                            WithdrawKindName = withdraw.Kind.ToString(),
                            Amount = withdraw.Amount,
                            VoucherAmount = refundCoupon.Amount,
                            RegisteredAt = withdraw.RegisteredAt!.Value, // after IsEligibleWithdraw
                            SupplierOrganizationalUnitId = withdraw.OrganizationalUnitId,
                            CustomerOrganizationalUnitId = refundCoupon.OrganizationalUnitId,
                        }))
                .ToList();
        }

        /// <summary>
        /// The checks are ordered so that RegisteredAt is known to be non-null before it is read.
        /// The null-forgiving RegisteredAt!.Value in GetEligibleEntries relies on this method
        /// returning false for a null RegisteredAt.
        /// </summary>
        private bool IsEligibleWithdraw(RefundCoupon refundCoupon, RefundCouponWithdraw withdraw, Range<DateTimeOffset?> range)
        {
            if (withdraw.State != RefundCouponWithdrawState.Ok)
            {
                return false;
            }

            if (!SupportedWithdrawKinds.Contains(withdraw.Kind))
            {
                return false;
            }

            if (withdraw.RegisteredAt == null)
            {
                return false;
            }

            // Drops withdraws whose coupon unit and withdraw unit do not form a pair that the base
            // class settles.
            if (!IsSettlementPair(refundCoupon.OrganizationalUnitId, withdraw.OrganizationalUnitId))
            {
                return false;
            }

            // The range test uses the withdraw's registration time, not the coupon's sale time.
            return IsInRange(range, withdraw.RegisteredAt.Value);
        }
    }
}
