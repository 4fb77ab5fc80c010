/*
 * Field system names for creditor and debtor categories. Each value is its member name without the
 * SystemName suffix.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class CustomerSupplierCategoryConstants
    {
        public const string CreditorCategoryFieldSystemName = "CreditorCategoryField";
        public const string DebtorCategoryFieldSystemName = "DebtorCategoryField";
    }
}
