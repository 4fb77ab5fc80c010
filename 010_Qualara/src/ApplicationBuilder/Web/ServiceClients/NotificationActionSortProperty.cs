/*
 * Two sort properties for notification actions; neither member has the value zero.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public enum NotificationActionSortProperty
{
    CreatedAt = 1,
    CompletedAt = 2,
}
