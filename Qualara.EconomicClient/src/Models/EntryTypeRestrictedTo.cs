namespace Qualara.EconomicClient.Models;

/// <summary>
/// The one entry type a journal accepts, when it is restricted.
/// </summary>
public enum EntryTypeRestrictedTo
{
    FinanceVoucher,
    CustomerPayment,
    SupplierInvoice,
    SupplierPayment,
    ManualCustomerInvoice
}
