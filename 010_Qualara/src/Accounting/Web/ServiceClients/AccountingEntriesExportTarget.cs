/*
 * Systems that accounting entries can be exported to, numbered 1 to 4.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum AccountingEntriesExportTarget
    {
        Seldatix = 1,
        Economic,
        InventioIt,
        BCMicrosoftCloud
    }
}
