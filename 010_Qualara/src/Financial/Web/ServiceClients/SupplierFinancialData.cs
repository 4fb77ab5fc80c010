namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Supplier financial data with a nullable creditor account number and a nullable EU VAT rate.
/// </summary>
public class SupplierFinancialData
{
    public int? CreditorAccountNumber { get; set; }
    public decimal? EuVatRate { get; set; }
}
