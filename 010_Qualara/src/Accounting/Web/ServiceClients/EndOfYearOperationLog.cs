/*
 * Wraps the log text of an end of year operation as one string.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EndOfYearOperationLog
{
    public string Log { get; set; }
}
