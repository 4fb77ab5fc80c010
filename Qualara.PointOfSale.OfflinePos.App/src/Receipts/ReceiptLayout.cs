/*
 * Builds an immutable receipt layout from setting entries keyed by name. From reads three column
 * widths, four texts and a product-identifier flag. Each value falls back to a default when its
 * key is absent or holds no value. TotalWidth adds up the three widths.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Receipts;

using Qualara.PointOfSale.OfflinePos.Store;

/// <summary>Column widths and receipt texts from settings, with default fallbacks.</summary>
public sealed record ReceiptLayout
{
    public required int FirstColumnLength { get; init; }

    public required int SecondColumnLength { get; init; }

    public required int ThirdColumnLength { get; init; }

    public required string ShopInfoTop { get; init; }

    public required string ShopInfoBottom { get; init; }

    public required bool PrintProductIdentifier { get; init; }

    public required string RefundCouponText { get; init; }

    public required string GiftCardText { get; init; }

    /// <summary>
    /// With the default widths 3, 26 and 11 this gives 40. It is recomputed on each read, so it
    /// also matches copies made with a with-expression.
    /// </summary>
    public int TotalWidth => this.FirstColumnLength + this.SecondColumnLength + this.ThirdColumnLength;

    /// <summary>
    /// Missing text settings, or ones whose StringValue is null, become empty strings. The flag is
    /// true only when its integer setting is exactly 1, so a value of 2 or a missing key gives
    /// false.
    /// </summary>
    public static ReceiptLayout From(IReadOnlyDictionary<string, SettingEntry> settings) =>
        new()
        {
            FirstColumnLength = Int(settings, "PosPrtFirstColumnLength", 3),
            SecondColumnLength = Int(settings, "PosPrtSecondColumnLength", 26),
            ThirdColumnLength = Int(settings, "PosPrtThirdColumnLength", 11),
            ShopInfoTop = settings.GetValueOrDefault("PosPrtShopInfoPre")?.StringValue ?? string.Empty,
            ShopInfoBottom = settings.GetValueOrDefault("PosPrtShopInfoPost")?.StringValue ?? string.Empty,
            PrintProductIdentifier = Int(settings, "PosReceiptPrintProductIdentifier", 0) == 1,
            RefundCouponText = settings.GetValueOrDefault("PosPrtRefundCouponText")?.StringValue ?? string.Empty,
            GiftCardText = settings.GetValueOrDefault("PosPrtGiftCardText")?.StringValue ?? string.Empty,
        };

    /// <summary>
    /// Returns the fallback when the key is absent or when the entry's IntValue is null.
    /// </summary>
    private static int Int(IReadOnlyDictionary<string, SettingEntry> settings, string name, int fallback) =>
        settings.GetValueOrDefault(name)?.IntValue ?? fallback;
}
