/*
 * Payment term with due days, a running-month flag and an optional cash discount given as days and
 * a percent.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    [DebuggerDisplay("PaymentTerm Id={Id}")]
    public class PaymentTerm
    {
        /// <summary>
        /// The two discount fields are nullable and independent here.
        /// </summary>
        public int? CashDiscountDays { get; set; }
        public decimal? CashDiscountPercent { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public string Identifier { get; set; }
        public bool IsRunningMonth { get; set; }
        public int PaymentDueDays { get; set; }
    }
}
