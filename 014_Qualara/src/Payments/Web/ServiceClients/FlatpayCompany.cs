using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Represents a FLATPAY company. FLATPAY terminal operations must be performed for a specific company.
/// </summary>
[DebuggerDisplay($"{nameof(FlatpayCompany)} Id={{Id}}")]
public class FlatpayCompany
{
    /// <summary>
    /// Records who or what created the record here in QUALARA and at what timestamp
    /// </summary>
    public ModificationInfo CreatedInfo { get; set; } = null!;

    /// <summary>
    /// The name that is displayed to users in the `<see cref="GetFlatpayCompaniesRequest"/>` response to
    /// differentiate companies from each other
    /// </summary>
    public required string DisplayName { get; set; }

    /// <summary>
    /// Database identifier, e.g. <see cref="FlatpayCompany.Id"/> that can be resolved via
    /// <see cref="GetFlatpayCompanyRequest"/>
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Records who or what updated the record here in QUALARA and at what timestamp
    /// </summary>
    public ModificationInfo UpdatedInfo { get; set; } = null!;
}
