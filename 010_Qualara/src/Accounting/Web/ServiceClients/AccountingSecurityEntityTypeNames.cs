/*
 * System type name of the root accounting security entity.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public static class AccountingSecurityEntityTypeNames
    {
        public const string Root = "Accounting.Root";
    }
}
