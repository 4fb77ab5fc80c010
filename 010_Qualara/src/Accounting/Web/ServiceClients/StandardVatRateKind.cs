/*
 * VAT rate kinds: NotAvailable 1, Fixed 2, Variable 3.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum StandardVatRateKind
{
    NotAvailable = 1,
    Fixed,
    Variable,
}
