/*
 * Reports the outcome of an entry operation as a single result code.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EntryOperationResult
{
    public EntryOperationResultCode ResultCode { get; set; }
}
