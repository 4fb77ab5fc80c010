/*
 * Error messages raised when exporting draft entries to one export target; the message list starts
 * empty.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DraftEntriesExportErrorInfo
{
    public IList<string> ErrorMessages { get; set; }

    public AccountingEntriesExportTarget ExportTarget { get; set; }

    public DraftEntriesExportErrorInfo()
    {
        ErrorMessages = new List<string>();
    }
}
