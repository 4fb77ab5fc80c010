/*
 * Holds the message type name for pending time tracker changes, equal to the member name.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class SalesOrderMessageTypes
{
    public const string PendingTimeTrackersChanged = "PendingTimeTrackersChanged";
}
