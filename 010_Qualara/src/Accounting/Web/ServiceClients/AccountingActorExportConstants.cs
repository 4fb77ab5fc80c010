/*
 * Field names used when exporting accounting actors, one for customers and one for suppliers.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public static class AccountingActorExportConstants
    {
        public const string ActorFieldCustomerIdentifier = "CustomerIdentifier";
        public const string ActorFieldSupplierIdentifier = "SupplierIdentifier";
    }
}
