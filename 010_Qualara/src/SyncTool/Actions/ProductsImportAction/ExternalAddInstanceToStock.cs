/*
 * Holds a product identifier, serial number and cost price as public fields.
 */
namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public class ExternalAddInstanceToStock
    {
        public string ProductIdentifier;
        public string SerialNumber;
        public decimal CostPrice;
    }
}
