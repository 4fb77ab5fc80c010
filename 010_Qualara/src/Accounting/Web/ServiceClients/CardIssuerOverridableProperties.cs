/*
 * Settings of a card issuer that can be overridden, here a nullable financial account, keyed by
 * id.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    [DebuggerDisplay("CardIssuerOverridableProperties Id={" + nameof(Id) + "}")]
    public class CardIssuerOverridableProperties
    {
        public FinancialAccount? FinancialAccount { get; set; }
        public int Id { get; set; }
    }
}
