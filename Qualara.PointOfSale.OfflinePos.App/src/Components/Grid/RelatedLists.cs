/*
 * Holds list-name constants and builds list names prefixed by a kind.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

public static class RelatedLists
{
    public const string Customer = "actorCustomer";
    public const string Supplier = "actorSupplier";
    public const string Product = "product";
    public const string ProductInstance = "productInstance";

    /// <summary>
    /// For example, Name(Product, "notes") gives "product_notes", and a null kind returns the list
    /// unchanged.
    /// </summary>
    public static string Name(string? kind, string list) => kind is null ? list : $"{kind}_{list}";
}
