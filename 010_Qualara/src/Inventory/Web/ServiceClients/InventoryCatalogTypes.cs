/*
 * Catalog type keys, each value equal to its member name. Because they are const, the literals are
 * compiled into callers, so a changed value takes effect only after those callers are rebuilt.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventoryCatalogTypes
{
    public const string Brands = "Brands";
    public const string Colours = "Colours";
    public const string Country = "Country";
    public const string ModelTypes = "ModelTypes";
    public const string PostalData = "PostalData";
    public const string Qualities = "Qualities";
    public const string Sizes = "Sizes";
    public const string UnitTypes = "UnitTypes";
}
