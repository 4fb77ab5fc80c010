/*
 * Plain data class for a product related to a product category, with its pricing, quantity, order,
 * relation type, optional variant and audit info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// The debugger shows an instance as, for example, CategoryRelatedProduct Id=12.
/// </summary>
[DebuggerDisplay("CategoryRelatedProduct Id={Id}")]
public class CategoryRelatedProduct
{
    public bool AddAutomatically { get; set; }
    public bool AddAutomaticallyOnPurchase { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public int Id { get; set; }
    public bool IsPrintOnReceiptOrInvoiceNeeded { get; set; }
    public int Order { get; set; }
    public decimal? Price { get; set; }
    public decimal? PricePercent { get; set; }
    /// <summary>
    /// Navigation objects and their id properties are separate auto-properties, so setting one does
    /// not update the other.
    /// </summary>
    public Product Product { get; set; }
    public ProductCategory ProductCategory { get; set; }
    public int ProductCategoryId { get; set; }
    public int ProductId { get; set; }
    /// <summary>
    /// Declared as decimal, so fractional quantities such as 0.5 can be stored.
    /// </summary>
    public decimal Quantity { get; set; }
    public ProductRelationType RelationType { get; set; }
    public int? RelationTypeId { get; set; }
    public bool ShouldScaleWithMainProductQuantity { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
    public ProductVariant Variant { get; set; }
    public int? VariantId { get; set; }
}
