namespace Qualara.EconomicClient.Models;

/// <summary>
/// Lower-case names, as the journal voucher entries carry them on the wire.
/// </summary>
public enum EconomicEntryType
{
    financeVoucher,
    customerPayment,
    supplierPayment
}
