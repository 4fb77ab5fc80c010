/*
 * Describes one standard VAT type within a group. It gives a code and a code designation, each
 * with a separate New counterpart, plus a display name, declaration and guidance text, a kind, and
 * separate objects for deduction, usage and rate details.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("StandardVatType Id={" + nameof(Id) + "}")]
public class StandardVatType
{
    public string Code { get; set; }
    public string CodeDesignation { get; set; }
    public string CodeDesignationNew { get; set; }
    public string CodeNew { get; set; }
    public string Declaration { get; set; }
    public StandardVatDeductionDetails DeductionDetails { get; set; }
    public string DisplayName { get; set; }
    /// <summary>
    /// The group appears both as an object and as a non-nullable GroupId.
    /// </summary>
    public StandardVatTypeGroup Group { get; set; }
    public int GroupId { get; set; }
    public string Guidance { get; set; }
    public int Id { get; set; }
    public StandardVatTypeKind Kind { get; set; }
    public StandardVatTypeUsageDetails UsageDetails { get; set; }
    public StandardVatRateDetails VatRateDetails { get; set; }
}
