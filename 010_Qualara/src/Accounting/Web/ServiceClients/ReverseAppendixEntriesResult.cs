/*
 * Reports the outcome of reversing appendix entries as one code.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class ReverseAppendixEntriesResult
{
    public ReverseAppendixEntriesResultCode Code { get; set; }
}
