/*
 * Outcome of exporting accounting entries: a success flag and a list of error messages that starts
 * empty.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class ExportAccountingEntriesResult
{
    public ExportAccountingEntriesResult()
    {
        ErrorMessages = new List<string>();
    }
    public IList<string> ErrorMessages { get; set; }
    public bool IsSuccess { get; set; }
}
