namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Quantity is expected to stay between MinQuantity and MaxQuantity; IsChanged compares it only
/// with DefaultQuantity.
/// </summary>
public sealed record LineSupplement(
    int SupplementId,
    int ProductId,
    int? VariantId,
    string Name,
    string Identifier,
    int Quantity,
    int DefaultQuantity,
    int MinQuantity,
    int MaxQuantity,
    decimal UnitPrice,
    int SetOrder,
    int Order)
{
    /// <summary>Liší se zapsaný počet od výchozího — pokladní něco opravil.</summary>
    public bool IsChanged => Quantity != DefaultQuantity;
}
