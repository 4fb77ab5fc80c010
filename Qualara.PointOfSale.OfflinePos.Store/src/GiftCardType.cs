namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// One gift-card type the official "gift card insert type" picker offers
/// (the server's GiftCardType list, mirroring the web's
/// <c>GetGiftCardType</c>): the type id, its display name, the maximum
/// amount (null = unlimited), whether the card allows several
/// withdrawals, and the official product a card of this type becomes.
/// </summary>
public sealed record GiftCardType(int TypeId, string DisplayName, decimal? Amount,
    bool IsMultipleWithdrawsAllowed, int ProductId);
