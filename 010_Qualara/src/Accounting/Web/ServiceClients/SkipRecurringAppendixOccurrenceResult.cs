/*
 * Reports the outcome of skipping an occurrence as one result code.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class SkipRecurringAppendixOccurrenceResult
{
    public SkipRecurringAppendixOccurrenceResultCode ResultCode { get; set; }
}
