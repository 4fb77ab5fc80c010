using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Describes the three tables combined by one warehouse item row. The row belongs entirely to
///     one of the three kinds: a product, a search tag or a manufacturer. <see cref="Kind" /> picks
///     which table the row is stored in, and the matching link list is the only one that may be
///     populated, the other two must be empty.
/// </summary>
[DebuggerDisplay("InventoryMappingItem Id={Id}")]
public class InventoryMappingItem
{
    /// <summary>
    ///     Gets and sets the identifier of the warehouse item row.
    ///     When <c>0</c> or negative, the row will be created.
    /// </summary>
    public int Id { get; set; }


    /// <summary>
    ///     Gets and sets the identifier of the inventory category to which the web category is subordinated.
    /// </summary>
    public int InventoryCategoryId { get; set; }


    /// <summary>
    ///     Gets and sets which of the three warehouse tables the row belongs to. The populated link
    ///     list must match this kind, the other two must be empty.
    /// </summary>
    public InventoryMappingKind Kind { get; set; }


    /// <summary>
    ///     Gets and sets the manufacturer links. Only populated, when <see cref="Kind" /> is
    ///     <see cref="InventoryMappingKind.Manufacturer" />, otherwise empty.
    /// </summary>
    public required IList<ManufacturerLink> ManufacturerLinks { get; set; }


    /// <summary>
    ///     Gets and sets the identifier of the organizational unit to which the web shop is subordinated.
    /// </summary>
    public int OrganizationalUnitId { get; set; }


    /// <summary>
    ///     Gets and sets the product links. Only populated, when <see cref="Kind" /> is
    ///     <see cref="InventoryMappingKind.Product" />, otherwise empty.
    /// </summary>
    public required IList<ProductLink> ProductLinks { get; set; }


    /// <summary>
    ///     Gets and sets the search tag links. Only populated, when <see cref="Kind" /> is
    ///     <see cref="InventoryMappingKind.SearchTag" />, otherwise empty.
    /// </summary>
    public required IList<SearchTagLink> SearchTagLinks { get; set; }
}
