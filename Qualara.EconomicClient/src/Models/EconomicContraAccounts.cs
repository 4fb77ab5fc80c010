/*
 * Holds the contra account references for customer payments, finance vouchers and supplier
 * payments, as part of journal settings.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicContraAccounts : EconomicEntity
{
    public EconomicAccountReference? CustomerPayments { get; set; }
    public EconomicAccountReference? FinanceVouchers { get; set; }
    public EconomicAccountReference? SupplierPayments { get; set; }
}
