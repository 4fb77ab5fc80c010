/*
 * Request body for posting a voucher to a journal: the voucher number, the accounting year and
 * journal references, and the entries grouped by kind.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicJournalsVouchersPostRequest
{
    public int VoucherNumber { get; set; }

    public EconomicAccountingYearReference? AccountingYear { get; set; }

    public EconomicJournalReference? Journal { get; set; }

    public EconomicJournalsVouchersPostRequestEntries? Entries { get; set; }
}

/// <summary>
/// Entries of one voucher, split by kind into separate lists.
/// </summary>
public class EconomicJournalsVouchersPostRequestEntries
{
    /// <summary>
    /// Starts every list empty so callers can add entries right away without null checks.
    /// </summary>
    public EconomicJournalsVouchersPostRequestEntries()
    {
        SupplierInvoices = new List<EconomicSupplierInvoice>();
        SupplierPayments = new List<EconomicSupplierPayment>();
        CustomerPayments = new List<EconomicCustomerPayment>();
        ManualCustomerInvoices = new List<EconomicManualCustomerInvoice>();
        FinanceVouchers = new List<EconomicFinanceVoucher>();
    }

    public List<EconomicSupplierInvoice> SupplierInvoices { get; set; }
    public List<EconomicSupplierPayment> SupplierPayments { get; set; }
    public List<EconomicCustomerPayment> CustomerPayments { get; set; }
    public List<EconomicManualCustomerInvoice> ManualCustomerInvoices { get; set; }
    public List<EconomicFinanceVoucher> FinanceVouchers { get; set; }
}
