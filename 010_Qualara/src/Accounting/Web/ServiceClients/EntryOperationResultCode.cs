/*
 * Outcomes of an entry operation; the only failure is insufficient permissions.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum EntryOperationResultCode
    {
        Success = 1,
        InsufficientPermissions
    }
}
