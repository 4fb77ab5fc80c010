/*
 * Column-name constants for the sales order from purchase order action, naming the settings for
 * supplier, head office unit display name, unit-to-customer mapping and sales order type.
 */
namespace Qualara.SyncTool.Actions.CreateSalesOrderFromPurchaseOrderAction
{
    public static class CreateSalesOrderFromPurchaseOrderSettingNames
    {
        public static readonly string SupplierIdentifier = "SupplierIdentifier";
        public static readonly string HeadOfficeOrganizationalUnitDisplayName = "HeadOfficeOrganizationalUnitDisplayName";
        public static readonly string OrganizationalUnitToCustomerMapping = "OrganizationalUnitToCustomerMapping";
        public static readonly string SalesOrderTypeSystemName = "SalesOrderTypeSystemName";
    }
}
