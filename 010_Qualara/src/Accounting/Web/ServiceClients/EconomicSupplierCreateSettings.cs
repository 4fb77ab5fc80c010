namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Supplier creation mapping pairing Accounting ids (nullable) with the actual Economic ids
/// (required ints).
/// </summary>
public class EconomicSupplierCreateSettings
{
    /// <summary>
    /// Represents the actual payment terms identifier in the external Economic ERP system.
    /// </summary>
    public int ActualPaymentTermsId { get; set; }

    /// <summary>
    /// Represents the actual supplier group identifier in the external Economic ERP system.
    /// </summary>
    public int ActualSupplierGroupId { get; set; }

    /// <summary>
    /// Represents the actual VAT (Value-Added Tax) zone identifier in the external Economic ERP system.
    /// </summary>
    public int ActualVatZoneId { get; set; }

    /// <summary>
    /// Indicates whether all settings in this configuration are filled (valid).
    /// </summary>
    public bool IsFilled { get; set; }

    /// <summary>
    /// Represents the payment terms identifier in the Accounting system.
    /// </summary>
    public int? PaymentTermsId { get; set; }

    /// <summary>
    /// Represents the supplier group identifier in the Accounting system.
    /// </summary>
    public int? SupplierGroupId { get; set; }

    /// <summary>
    /// Represents the VAT (Value-Added Tax) zone identifier in the Accounting system.
    /// </summary>
    public int? VatZoneId { get; set; }
}
