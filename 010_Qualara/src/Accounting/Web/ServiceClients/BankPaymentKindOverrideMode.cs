/*
 * Pairs a nullable bank payment kind with a flag for inheriting from the category, in the same
 * shape as AccountOverrideMode.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class BankPaymentKindOverrideMode {
    public BankPaymentKind? BankPaymentKind { get; set; }
    public bool InheritFromCategory { get; set; }
}
