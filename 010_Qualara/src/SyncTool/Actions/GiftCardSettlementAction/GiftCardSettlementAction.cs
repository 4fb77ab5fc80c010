/*
 * Settlement action that builds settlement entries from gift card withdrawals on top of
 * BaseSettlementAction, using the inherited SupplierOuIds, IsSettlementPair and IsInRange. It
 * overrides the format-string properties with gift-card resources. GetEligibleEntries reads the
 * gift cards withdrawn at the supplier units page by page and keeps the withdrawals that pass
 * IsEligibleWithdraw. Each kept withdrawal becomes a SettlementEntry whose supplier is the
 * withdrawing unit and whose customer is the unit that sold the card.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Paging.Util;
using Qualara.SyncTool.Actions.SettlementActions;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.GiftCardSettlementAction
{
    public class GiftCardSettlementAction : BaseSettlementAction
    {
        /// <summary>
        /// Only point-of-sale and manual withdrawals are settled; other kinds are dropped in
        /// IsEligibleWithdraw.
        /// </summary>
        private static readonly ISet<GiftCardWithdrawKind> SupportedWithdrawKinds = new HashSet<GiftCardWithdrawKind>
        {
            GiftCardWithdrawKind.PosSale,
            GiftCardWithdrawKind.Manual
        };

        private readonly IGiftCardApiServiceClient _giftCardApiServiceClient;

        public GiftCardSettlementAction(ModelController modelController) : base(modelController)
        {
            // The service client is resolved from the application container after casting it to
            // IQualaraAppContainer.
            _giftCardApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<IGiftCardApiServiceClient>();
        }

        public override string ActionName => "Gift Card Settlement";

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionGiftCardSettlement;
        }

        protected override string InvoiceKeyFormat => Properties.Resource.GiftCardSettlementInvoiceKey;

        protected override string PurchaseInvoiceKeyFormat => Properties.Resource.GiftCardSettlementPurchaseInvoiceKey;

        protected override string InvoiceDatePeriodFormat => Properties.Resource.GiftCardSettlementInvoceDatePeriode;

        protected override string LineSpecificationFormat => Properties.Resource.GiftCardSettlementLineSpecification;

        protected override IList<SettlementEntry> GetEligibleEntries(Core.Contract.Api.Range<System.DateTimeOffset?> range)
        {
            // Read once and reused for both the status message and the page filter.
            var supplierOuIds = SupplierOuIds;
            AddToJobResult(string.Format(Properties.Resource.StatusGiftCardSettlementReadingGiftCards, supplierOuIds.Count));
            // Each page request passes the retriever's Count and Offset together with the supplier
            // unit IDs as WithdrawOuIds.
            var giftCards = EntityByPageRetriever.GetByPages(pageArgs => new GetGiftCardPageRequest
            {
                Count = pageArgs.Count,
                Offset = pageArgs.Offset,
                WithdrawOuIds = supplierOuIds.ToOptional()
            }, request => _giftCardApiServiceClient.GetGiftCardPage(request).UnwrapValue());
            AddToJobResult(string.Format(Properties.Resource.StatusGiftCardSettlementGiftCardsRead, giftCards.Count));

            // A card with null Withdraws contributes nothing, and one card yields one entry per
            // eligible withdrawal. The .Value reads below rely on IsEligibleWithdraw having
            // rejected withdrawals without RegisteredAt and cards without SoldInOuId.
            return giftCards.SelectMany(giftCard => (giftCard.Withdraws ?? new List<GiftCardWithdraw>())
                .Where(withdraw => IsEligibleWithdraw(giftCard, withdraw, range))
                .Select(withdraw => new SettlementEntry
                {
                    VoucherIdentifier = giftCard.Identifier,
                    VoucherTypeName = giftCard.Type?.DisplayName,
                    WithdrawKindName = withdraw.Kind.ToString(),
                    Amount = withdraw.Amount,
                    VoucherAmount = giftCard.Amount,
                    RegisteredAt = withdraw.RegisteredAt.Value,
                    SupplierOrganizationalUnitId = withdraw.OrganizationalUnitId,
                    CustomerOrganizationalUnitId = giftCard.SoldInOuId.Value
                })).ToList();
        }

        /// <summary>
        /// The HasValue checks come before IsSettlementPair and IsInRange, which read .Value. A
        /// withdrawal passes only if it is Ok, of a supported kind, dated, and on a card with a
        /// selling unit, and only if the selling unit and withdrawing unit form a settlement pair
        /// and its date lies in the range.
        /// </summary>
        private bool IsEligibleWithdraw(GiftCard giftCard, GiftCardWithdraw withdraw, Core.Contract.Api.Range<System.DateTimeOffset?> range)
        {
            if (withdraw.State != GiftCardWithdrawState.Ok)
            {
                return false;
            }
            if (!SupportedWithdrawKinds.Contains(withdraw.Kind))
            {
                return false;
            }
            if (!giftCard.SoldInOuId.HasValue)
            {
                return false;
            }
            if (!withdraw.RegisteredAt.HasValue)
            {
                return false;
            }
            if (!IsSettlementPair(giftCard.SoldInOuId.Value, withdraw.OrganizationalUnitId))
            {
                return false;
            }
            return IsInRange(range, withdraw.RegisteredAt.Value);
        }
    }
}
