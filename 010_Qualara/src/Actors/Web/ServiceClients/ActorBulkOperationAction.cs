/*
 * Bulk actions on actors numbered 1 (Delete) to 6 (EnableWithConsent).
 */
namespace Qualara.Actors.Web.ServiceClients;

public enum ActorBulkOperationAction
{
    Delete = 1,
    Enable,
    Disable,
    Archive,
    Unarchive,
    EnableWithConsent,
}
