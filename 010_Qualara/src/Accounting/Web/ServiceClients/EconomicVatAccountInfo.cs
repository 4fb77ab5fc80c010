/*
 * A VAT code with its rate percentage and an account number that may be null.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EconomicVatAccountInfo
{
    public int? AccountNumber { get; set; }
    public decimal RatePercentage { get; set; }
    public string VatCode { get; set; }
}
