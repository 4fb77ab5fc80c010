/*
 * Four totals for an item: amount, VAT, amount with VAT and base amount with VAT.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class ItemTotals
{
    public decimal Amount { get; set; }
    public decimal AmountWithVat { get; set; }
    public decimal BaseAmountWithVat { get; set; }
    public decimal VatAmount { get; set; }
}
