/*
 * Id of the root accounting security entity, fixed at 1.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public static class AccountingSecurityEntityIds
    {
        public const int RootId = 1;
    }
}
