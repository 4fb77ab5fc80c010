/*
 * VAT settlement outcome with a success flag, result code, settlement id and error messages; the
 * message list starts empty, so reading it needs no null check.
 */
using System.Collections.Generic;


namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformVatSettlementResult
    {
        public IList<string> ErrorMessages { get; set; }
        public bool IsSuccess { get; set; }
        public PerformVatSettlementResultCode ResultCode { get; set; }
        public int VatSettlementId { get; set; }


        public PerformVatSettlementResult()
        {
            ErrorMessages = new List<string>();
        }
    }
}
