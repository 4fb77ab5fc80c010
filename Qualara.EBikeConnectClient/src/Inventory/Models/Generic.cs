/*
 * General data that every product carries: numbers, EAN, description, category and status flags.
 * Currency, subcategory, replacement SKU and minimum order quantity may be absent. Active and
 * Sellable use BooleanFlag rather than bool. The prices are nullable decimals, so a missing price
 * is not read as zero.
 */
namespace Qualara.EBikeConnectClient.Inventory.Models;

public class Generic
{
    public required string ProductNumber { get; set; }
    public required string ProductNumberCustomer { get; set; }
    public required string Ean { get; set; }
    public required string ProductDescription { get; set; }
    public required string CategoryCode { get; set; }
    public required string Category { get; set; }
    public string? SubCategoryCode { get; set; }
    public string? SubCategory { get; set; }
    public required BooleanFlag Active { get; set; }
    public required BooleanFlag Sellable { get; set; }
    public string? ReplacementSku { get; set; }
    public string? Currency { get; set; }
    public decimal? PurchasePrice { get; set; }
    public decimal? RecommendedRetailPrice { get; set; }
    public decimal? OrderQuantityMin { get; set; }
}
