namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Defaults used when creating customers in Economic; the ids are nullable until filled.
/// </summary>
public class EconomicCustomerCreateSettings
{
    /// <summary>
    /// Represents the ID of the customer group in an external Economic ERP system.
    /// </summary>
    public int? CustomerGroupId { get; set; }

    /// <summary>
    /// Indicates whether all settings in this configuration are filled (valid).
    /// </summary>
    public bool IsFilled { get; set; }

    /// <summary>
    /// Represents the ID of the payment terms in an external Economic ERP system.
    /// </summary>
    public int? PaymentTermsId { get; set; }

    /// <summary>
    /// Represents the ID of the VAT (Value-Added Tax) zone in an external Economic ERP system.
    /// </summary>
    public int? VatZoneId { get; set; }
}
