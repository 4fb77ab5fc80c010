/*
 * Returns the next appendix number together with a result code describing the outcome.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class NextAccountingAppendixNumberResult
    {
        public int NextAppendixNumber { get; set; }
        public NextAccountingAppendixNumberResultCode ResultCode { get; set; }
    }
}
