/*
 * Cash type with a CashKind, a decimal value, and separate flags for being enabled and for
 * appearing on the payment screen.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    [DebuggerDisplay("CashType Id={" + nameof(Id) + "}")]
    public class CashType
    {
        public int Id { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsVisibleOnPaymentScreen { get; set; }

        public CashKind Kind { get; set; }

        public decimal Value { get; set; }
    }
}
