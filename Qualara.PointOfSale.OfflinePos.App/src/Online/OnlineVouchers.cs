/*
 * Exposes online gift-card and refund-coupon operations to the point-of-sale app behind one class.
 * Every operation runs through access.Session.CallAsync with a label, resolves a typed service
 * client inside the callback and unwraps the response there. Reads go through two static mappers
 * that fit both voucher kinds into the same VoucherRow shape, so the UI handles one row type.
 * Gift-card types are cached on the instance after the first successful fetch. Writes (withdraw,
 * sell, discard, undo discard) go only to the remote service. The records at the end are rows for
 * the detail view.
 */
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Online vouchers: gift cards (<c>Qualara.Financial</c> gift card API) and refund
/// coupons (<c>Qualara.Financial</c> refund-coupon API). Reading a list goes online
/// and writes nothing locally.
/// </summary>
public sealed class OnlineVouchers
{
    /// <summary>
    /// Gives access to the session that every remote call in this class is made through.
    /// </summary>
    private readonly RegisterAccess access;
    /// <summary>
    /// Supplies the local time stamped as RegisteredAt on withdrawals.
    /// </summary>
    private readonly TimeProvider time;

    // Gift-card types are near-static; one online fetch per session is enough.
    private IReadOnlyList<NamedItem>? _giftCardTypes;

    public OnlineVouchers(RegisterAccess access, TimeProvider time)
    {
        this.access = access;
        this.time = time;
    }

    /// <summary>
    /// The gift-card types for the type filter of the search dialog; online,
    /// cached once per instance because the type list practically never changes.
    /// </summary>
    public async Task<IReadOnlyList<NamedItem>> GiftCardTypesAsync()
    {
        // Only OfflineException is caught; any other failure from the call or the unwrap
        // propagates to the caller.
        try
        {
            // The ??= assignment happens only after the awaited call returns, so an offline
            // attempt caches nothing and the next call tries again. Types with a blank display
            // name are dropped, and the rest are sorted case-insensitively in the current culture.
            // For example, "beta" and "Alpha" come back as "Alpha", then "beta".
            return _giftCardTypes ??= await access.Session.CallAsync(
                async clients => (await clients.Resolve<IGiftCardTypeApiServiceAsyncClient>()
                        .GetGiftCardTypesAsync(new GetGiftCardTypesRequest()))
                    .UnwrapValue()
                    .Where(it => !string.IsNullOrWhiteSpace(it.DisplayName))
                    .Select(it => new NamedItem(it.Id, it.DisplayName))
                    .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
                    .ToList(),
                "GiftCardTypesAsync");
        }
        catch (OfflineException)
        {
            // No online service, no types to filter by.
            return Array.Empty<NamedItem>();
        }
    }

    /// <summary>
    /// Lists vouchers online, filtered by the search dialog criteria
    /// (gift-card type, free-text search). Page size 100 covers the
    /// counter search; giftCardTypeIds applies to gift cards only.
    /// </summary>
    public async Task<IReadOnlyList<VoucherRow>> ListAsync(
        VoucherList list,
        string? search,
        IReadOnlyList<int>? giftCardTypeIds = null)
    {
        // The request always asks for offset 0 and count 100, so only the first 100 matches are
        // returned and no further pages are fetched.
        switch (list)
        {
            case VoucherList.GiftCards:
                // A null or whitespace-only search sends no pattern; otherwise the trimmed text is
                // sent. A null giftCardTypeIds sends no type filter, while a non-null list, even
                // an empty one, is copied into a new List because the request field takes an
                // IList.
                return await access.Session.CallAsync(async clients =>
                {
                    var result = await clients.Resolve<IGiftCardApiServiceAsyncClient>()
                            .GetGiftCardPageAsync(new GetGiftCardPageRequest
                            {
                                Offset = 0,
                                Count = 100,
                                SearchPattern = string.IsNullOrWhiteSpace(search) ? null : Optional.ToOptional(search.Trim()),
                                GiftCardTypeIds = giftCardTypeIds is null
                                    ? null
                                    : (Optional<IList<int>>) new List<int>(giftCardTypeIds),
                            })
                        .UnwrapValueAsync();
                    // GiftCardRow uses the type's display name as the type column. It uses
                    // CreatedInfo.ModifiedAt as the creation time, falling back to FinancialDate.
                    // It labels manual withdraws "Manuel" and every other kind "Salg", and treats
                    // a null Withdraws list as empty.
                    return result.Entries.Select(GiftCardRow).ToList();
                }, "ListAsync");
            // The refund-coupon request has no type filter, so giftCardTypeIds is ignored here.
            case VoucherList.RefundCoupons:
                return await access.Session.CallAsync(async clients =>
                {
                    var result = await clients.Resolve<IRefundCouponApiServiceAsyncClient>()
                            .GetRefundCouponPageAsync(new GetRefundCouponPageRequest
                            {
                                Offset = 0,
                                Count = 100,
                                SearchPattern = string.IsNullOrWhiteSpace(search) ? null : Optional.ToOptional(search.Trim()),
                            })
                        .UnwrapValueAsync();
                    return result.Entries.Select(CouponRow).ToList();
                }, "ListAsync");
            default:
                // Any VoucherList value that is not handled above ends here and throws.
                throw ExhaustiveMatch.Failed(list);
        }
    }

    /// <summary>
    /// One voucher online, null when the id is not part of the list any more.
    /// </summary>
    public async Task<VoucherRow?> GetAsync(VoucherList list, int id)
    {
        switch (list)
        {
            case VoucherList.GiftCards:
                return await access.Session.CallAsync(async clients =>
                {
                    // GetValueOrDefault turns an absent card in the response into null, which the
                    // next line passes through as a null row.
                    var card = (await clients.Resolve<IGiftCardApiServiceAsyncClient>()
                            .GetGiftCardAsync(new GetGiftCardRequest { Id = id }))
                        .UnwrapValue()
                        .GetValueOrDefault();
                    return card is null ? null : GiftCardRow(card);
                }, "GetAsync");
            case VoucherList.RefundCoupons:
                return await access.Session.CallAsync(async clients =>
                {
                    // As with gift cards, a coupon missing from the response yields null instead
                    // of a row.
                    var coupon = (await clients.Resolve<IRefundCouponApiServiceAsyncClient>()
                            .GetRefundCouponAsync(new GetRefundCouponRequest { Id = id }))
                        .UnwrapValue()
                        .GetValueOrDefault();
                    return coupon is null ? null : CouponRow(coupon);
                }, "GetAsync");
            default:
                throw ExhaustiveMatch.Failed(list);
        }
    }

    /// <summary>Withdraws (writes off) amount from a voucher, Manuel, online only.</summary>
    public async Task WithdrawAsync(VoucherList list, int id, decimal amount, string? description)
    {
        // The description is normalised the same way as the search text: blank becomes no value,
        // and anything else is trimmed.
        Optional<string>? note = string.IsNullOrWhiteSpace(description) ? null : Optional.ToOptional(description.Trim());
        // Only GiftCards is tested here, so any other VoucherList value takes the refund-coupon
        // path instead of throwing as it does in ListAsync and GetAsync.
        if (list == VoucherList.GiftCards)
        {
            // The withdrawal is recorded with kind Manual and stamped with the provider's local
            // time, including its offset. The mapper later shows that kind as "Manuel".
            await access.Session.CallAsync(async clients =>
                (await clients.Resolve<IGiftCardApiServiceAsyncClient>()
                    .CreateGiftCardWithdrawAsync(new CreateGiftCardWithdrawCommand
                    {
                        GiftCardId = id,
                        Amount = amount,
                        Kind = GiftCardWithdrawKind.Manual,
                        RegisteredAt = time.GetLocalNow(),
                        Description = note,
                    }))
                .UnwrapValue(), "WithdrawAsync");
        }
        else
        {
            await access.Session.CallAsync(async clients =>
                (await clients.Resolve<IRefundCouponApiServiceAsyncClient>()
                    .CreateRefundCouponWithdrawAsync(new CreateRefundCouponWithdrawCommand
                    {
                        RefundCouponId = id,
                        Amount = amount,
                        Kind = RefundCouponWithdrawKind.Manual,
                        RegisteredAt = time.GetLocalNow(),
                        Description = note,
                    }))
                .UnwrapValue(), "WithdrawAsync");
        }
    }

    /// <summary>
    /// Marks the gift card as sold on the service; the unwrapped value is not used, and the unwrap
    /// serves to surface a failed response.
    /// </summary>
    public async Task MarkSoldAsync(int giftCardId)
    {
        await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IGiftCardApiServiceAsyncClient>()
                .MarkGiftCardSoldAsync(new MarkGiftCardSoldCommand { GiftCardId = giftCardId }))
            .UnwrapValue(), "MarkSoldAsync");
    }

    /// <summary>
    /// Discards the gift card on the service. As with MarkSoldAsync, the unwrap raises a failed
    /// response and its value is dropped.
    /// </summary>
    public async Task DiscardAsync(int giftCardId)
    {
        await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IGiftCardApiServiceAsyncClient>()
                .DiscardGiftCardAsync(new DiscardGiftCardCommand { GiftCardId = giftCardId }))
            .UnwrapValue(), "DiscardAsync");
    }

    /// <summary>
    /// Reverts a discard on the service.
    /// </summary>
    public async Task UndoDiscardAsync(int giftCardId)
    {
        // EnsureSuccess checks the response instead of unwrapping a value; the constant true is
        // just the callback's result and is thrown away.
        await access.Session.CallAsync(async clients =>
        {
            (await clients.Resolve<IGiftCardApiServiceAsyncClient>()
                .UndoGiftCardDiscardingAsync(new UndoGiftCardDiscardingCommand { GiftCardId = giftCardId }))
            .EnsureSuccess();
            return true;
        }, "UndoDiscardAsync");
    }

    // ---- response mapping ----

    private static VoucherRow GiftCardRow(GiftCard card) => new(
        card.Id,
        card.Identifier,
        card.Type?.DisplayName,
        null,
        card.Amount,
        card.RemainingAmount,
        card.CreatedInfo?.ModifiedAt ?? card.FinancialDate,
        card.SoldAt,
        card.IsDiscarded,
        card.HasWithdraws,
        card.Type?.IsMultipleWithdrawsAllowed ?? false,
        (card.Withdraws ?? new List<GiftCardWithdraw>())
            .Select(it => new VoucherWithdrawRow(
                it.RegisteredAt ?? it.CreatedInfo?.ModifiedAt,
                it.Kind == GiftCardWithdrawKind.Manual ? "Manuel" : "Salg",
                it.Description,
                it.State.ToString(),
                it.Amount))
            .ToList());

    /// <summary>
    /// Refund coupons have no type, sold date, discard state or multiple-withdraw flag, so those
    /// columns get null or false. The description column takes the related entity description. The
    /// remaining amount is derived from the coupon: Amount 500 with WithdrawnAmount 120 gives 380.
    /// A null Withdraws list is treated as empty, and each withdraw's description also comes from
    /// its related entity description.
    /// </summary>
    private static VoucherRow CouponRow(RefundCoupon coupon) => new(
        coupon.Id,
        coupon.Identifier,
        null,
        coupon.RelatedEntityDescription,
        coupon.Amount,
        coupon.Amount - coupon.WithdrawnAmount,
        coupon.CreatedInfo?.ModifiedAt ?? coupon.FinancialDate,
        null,
        false,
        coupon.HasWithdraws,
        false,
        (coupon.Withdraws ?? [])
            .Select(it => new VoucherWithdrawRow(
                it.RegisteredAt ?? it.CreatedInfo?.ModifiedAt,
                it.Kind == RefundCouponWithdrawKind.Manual ? "Manuel" : "Salg",
                it.RelatedEntityDescription,
                it.State.ToString(),
                it.Amount))
            .ToList());
}

/// <summary>One payment link in the detail view.</summary>
public sealed record PaymentLinkRow(DateTimeOffset? CreatedAt, decimal Amount, string State, string Url);

/// <summary>One shipment in the detail view.</summary>
public sealed record ShipmentRow(DateTimeOffset CreatedAt, string Method, string Weight);

/// <summary>One withdraw (brug) of a voucher in the detail view.</summary>
public sealed record VoucherWithdrawRow(DateTimeOffset? At, string Kind, string? Description, string State, decimal Amount);
