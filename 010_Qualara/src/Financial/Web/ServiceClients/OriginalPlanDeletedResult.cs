/*
 * Reports whether an original plan was deleted or did not exist.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum OriginalPlanDeletedResult
{
    Deleted = 1,
    NotExist = 2,
}
