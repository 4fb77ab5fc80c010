// Generated
#nullable disable

using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Holds purchase settings with created and updated audit info and three loading-or-discount slots.
/// The slots are separate properties of the same type rather than a list, so a fourth would need a
/// new property.
/// </summary>
[System.Diagnostics.DebuggerDisplay($$"""PurchaseSettings Id={{{nameof(Id)}}}""")]
public class PurchaseSettings
{
    public ModificationInfo CreatedInfo { get; set; }

    public int Id { get; set; }

    public PurchaseSettingLoadingOrDiscount LoadingOrDiscount1 { get; set; }

    public PurchaseSettingLoadingOrDiscount LoadingOrDiscount2 { get; set; }

    public PurchaseSettingLoadingOrDiscount LoadingOrDiscount3 { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }
}
