/*
 * Dispatch report and tag names. DispatchReportSystemName and DispatchTagSystemName hold the
 * identical string Financial.Dispatch.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class DispatchReportConstants
    {
        public const string DispatchLightReportSystemName = "Financial.DispatchLight";
        public const string DispatchReportSystemName = "Financial.Dispatch";
        public const string DispatchTagSystemName = "Financial.Dispatch";
    }
}
