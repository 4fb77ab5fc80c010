/*
 * Two parallel key sets under the category in Name, one set per supplier prefix. Each set holds an
 * output path, a supplier identifier and a Support...Export key.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class SupplierPurchaseOrderFilesCategory
{
    public const string HusqvarnaOutputPath = "HusqvarnaOutputPath";

    /// <summary>
    /// This literal is not the member name, so copy it exactly wherever the key is matched.
    /// </summary>
    public const string HusqvarnaSupplierIdentifier = "HusqvarnaSupplierIdentifierSupplierIdentifier";

    public const string Name = "PosSupplierPurchaseOrderFiles";

    public const string StihlOutputPath = "StihlOutputPath";

    public const string StihlSupplierIdentifier = "StihlSupplierIdentfier";

    public const string SupportHusqvarnaPurchaseOrderExport = "SupportHusqvarnaPurchaseOrderExport";

    public const string SupportStihlPurchaseOrderExport = "SupportStihlPurchaseOrderExport";
}
