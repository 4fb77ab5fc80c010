/*
 * Entity type names. AccountingAppendix has the same value as the appendix source type name of the
 * same name.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public static class AccountingEntityTypes
    {
        public const string AccountingAccount = "AccountingAccount";
        public const string AccountingAppendix = "AccountingAppendix";
    }
}
