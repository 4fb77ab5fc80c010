/*
 * Export file modes: process all unexported payments (1) or only the selected ones (2).
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CreateOutgoingPaymentsExportFileCommandMode
    {
        ProcessAllUnexported = 1,
        ProcessSelected
    }
}
