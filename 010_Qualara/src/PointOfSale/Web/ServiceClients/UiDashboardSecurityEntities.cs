/*
 * Root id 1 and two type system names, both starting with the PointOfSale prefix.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class UiDashboardSecurityEntities
{
    public const int UiDashboardsRootId = 1;
    public const string UiDashboardsRootTypeSystemName = "PointOfSale.UiDashboardsRoot";
    public const string UiDashboardTypeSystemName = "PointOfSale.UiDashboard";
}
