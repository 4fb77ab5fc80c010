/*
 * Holds the system name of the report tag access permission type.
 */
#nullable enable
namespace Qualara.Reports.Web.ServiceClients
{
    public static class ReportsPermissionTypeSystemNames
    {
        public const string TagAccess = "Reports.Tag.Access";
    }
}
