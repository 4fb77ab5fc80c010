using Qualara.Inventory.Web.ServiceClients;
using CsvHelper;
using CsvHelper.Configuration;
using ExcelDataReader;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// One row of the variant bulk file, resolved against the catalog.
/// </summary>
public sealed record VariantSource(
    int Id,
    string Identifier,
    string DisplayName,
    int CategoryId,
    string CategoryName,
    ProductKind Kind,
    bool SupportsInstances,
    IReadOnlyList<string> VariantIdentifiers,
    IReadOnlyList<string> VariantNames,
    bool PhasedOut,
    // The parent's identifier as stored, or null/empty when standalone.
    string? Parent,
    IReadOnlyList<ProductBarCode> BarCodes,
    decimal? CostPrice,
    decimal? DefaultCostPrice);

/// <summary>
/// One child as it will be planned. The problem is attached to the candidate rather than
/// excluding it.
/// </summary>
public sealed record VariantChildPlan(VariantSource Product, string VariantName, string? Problem);

/// <summary>
/// The variant-option group a set of candidates resolves to.
/// </summary>
public sealed record VariantGroupPlan(
    string ParentIdentifier,
    VariantSource? ExistingParent,
    int CategoryId,
    string CategoryName,
    IReadOnlyList<VariantChildPlan> Children,
    string? Problem)
{
    /// <summary>
    /// The children without a problem, or none when the group itself has a problem.
    /// </summary>
    public IReadOnlyList<VariantChildPlan> Ready => Problem is not null
        ? new List<VariantChildPlan>()
        : Children.Where(it => it.Problem is null).ToList();
}
