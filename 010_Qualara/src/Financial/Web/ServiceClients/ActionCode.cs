/*
 * Action code definition with an account mode and optional account number, VAT, revenue and
 * printing flags, and a list of manufacturer and customer settings; the debugger view shows Id and
 * SystemName.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay(@"ActionCode Id={Id} SystemName={SystemName}")]
    public class ActionCode
    {
        public ActionCodeAccountMode AccountMode { get; set; }

        public int? AccountNumber { get; set; }
       
        public string DisplayName { get; set; }

        public bool ExemptVat { get; set; }

        public int Id { get; set; }

        public bool IncludedInDb { get; set; }

        public bool IncludedInRevenue { get; set; }

        public bool IsCostOnly { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null, so entries can be added without a null check;
        /// each entry points back to its ActionCode.
        /// </summary>
        public List<ActionCodeManufacturerCustomerSettings> ManufacturerCustomerSettings { get; set; } = [];

        public bool ShouldBePrintedOnInvoice { get; set; }

        public bool ShouldBePrintedOnSalesOrder { get; set; }

        public string SystemName { get; set; }

        public bool UseCostPrice { get; set; }
    }
}
