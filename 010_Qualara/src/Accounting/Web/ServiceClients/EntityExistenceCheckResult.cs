/*
 * Returned by IsAccountExistsAsync. Deleted is kept separate from NotExists.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum EntityExistenceCheckResult
    {
        Exists = 1,
        NotExists,
        Deleted
    }
}
