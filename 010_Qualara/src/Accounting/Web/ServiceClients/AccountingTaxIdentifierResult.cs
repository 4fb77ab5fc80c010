/*
 * Outcome of a tax identifier lookup: a success flag, a result code, and the identifier both as a
 * nullable int and as a string.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingTaxIdentifierResult {
    public bool IsSuccess { get; set; }
    public AccountingTaxIdentifierResultCode ResultCode { get; set; }
    public int? TaxIdentifier { get; set; }
    public string TaxIdentifierString { get; set; }
}
