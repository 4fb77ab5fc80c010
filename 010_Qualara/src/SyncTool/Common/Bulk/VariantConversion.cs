/*
 * Plans how loose products are gathered into parent products with variants. Plan drops phased-out
 * items and items whose identifier ends in the old suffix, then groups the rest by trimmed parent
 * field, ignoring case. PlanGroup chooses each group's parent, product kind, variant names and
 * category, and attaches a problem text to each child and to the group. The problem texts come
 * from the text lookup passed in, keyed by resource name. OldIdentifier appends the same suffix
 * that Plan skips, so identifiers it produces never enter a later plan.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

public static class VariantConversion
{
    public const string OldSuffix = "_GL";
    public const string DefaultParentField = "ForaeldreVare";

    /// <summary>
    /// Grupperer varerne efter forældrefeltet. Udfasede varer og "_GL"-varer springes over.
    /// Findes forælderen i forvejen, bevarer den sin type; ellers bruges den type, flest varer i gruppen har.
    /// </summary>
    public static IReadOnlyList<VariantGroupPlan> Plan(
        IReadOnlyList<VariantSource> sources,
        IReadOnlyDictionary<string, VariantSource> existingParents,
        Func<string, string> text) =>
        sources.Where(it => !it.PhasedOut && !it.Identifier.EndsWith(OldSuffix, StringComparison.OrdinalIgnoreCase))
            .Where(it => !string.IsNullOrWhiteSpace(it.Parent))
            .GroupBy(it => it.Parent!.Trim(), StringComparer.OrdinalIgnoreCase)
            .Select(group => PlanGroup(
                group.Key,
                group.ToList(),
                existingParents.GetValueOrDefault(group.Key),
                text))
            .OrderBy(it => it.ParentIdentifier, StringComparer.CurrentCultureIgnoreCase)
            .ToList();

    /// <summary>
    /// A group never arrives empty, because GroupBy only yields groups that have members.
    /// </summary>
    static VariantGroupPlan PlanGroup(
        string parentIdentifier,
        List<VariantSource> members,
        VariantSource? existing,
        Func<string, string> text)
    {
        // En af gruppens egne varer kan hedde det samme som forælderen; så bliver den forælder.
        existing ??= members.FirstOrDefault(it => string.Equals(
            it.Identifier, parentIdentifier, StringComparison.OrdinalIgnoreCase));

        // Children are the members other than the chosen parent, matched by Id and ordered by
        // identifier. When no parent exists, every member is a child, so the list is non-empty.
        var children = members
            .Where(it => existing is null || it.Id != existing.Id)
            .OrderBy(it => it.Identifier, StringComparer.CurrentCultureIgnoreCase)
            .ToList();

        // The parent's own kind wins. Without a parent the most common child kind is used; the
        // sort is stable, so a tie goes to the kind met first in identifier order.
        var kind = existing?.Kind
                   ?? children.GroupBy(it => it.Kind)
                       .OrderByDescending(it => it.Count())
                       .First().Key;

        // The parent's existing variant names start the taken set, so a new child cannot reuse one
        // of them unchanged.
        var takenNames = new HashSet<string>(existing?.VariantNames ?? [], StringComparer.CurrentCultureIgnoreCase);
        // Display names shared by two or more children, compared after trimming and ignoring case.
        var duplicateNames = children.GroupBy(it => it.DisplayName.Trim(), StringComparer.CurrentCultureIgnoreCase)
            .Where(it => it.Count() > 1)
            .Select(it => it.Key)
            .ToHashSet(StringComparer.CurrentCultureIgnoreCase);

        var plans = children.Select(child =>
        {
            var name = child.DisplayName.Trim();
            // Example: children A1 and A2 both named "Red" become "Red (A1)" and "Red (A2)". A
            // blank name becomes the plain identifier.
            if (name.Length == 0 || duplicateNames.Contains(name) || takenNames.Contains(name))
                name = name.Length == 0 ? child.Identifier : $"{name} ({child.Identifier})";
            // Recording each final name means a later child whose display name equals an earlier
            // child's final name also gets the identifier suffix.
            takenNames.Add(name);

            return new VariantChildPlan(child, name, ChildProblem(child, kind, existing, text));
        }).ToList();

        // With a parent, its category is kept. Otherwise the category most common among
        // problem-free children is picked, ties broken by category name. If every child has a
        // problem, the first child decides. children[0] is reached only when there is no parent,
        // and then children is non-empty.
        var (categoryId, categoryName) = existing is not null
            ? (existing.CategoryId, existing.CategoryName)
            : plans.Where(it => it.Problem is null).Select(it => it.Product).DefaultIfEmpty(children[0])
                .GroupBy(it => (it.CategoryId, it.CategoryName))
                .OrderByDescending(it => it.Count())
                .ThenBy(it => it.Key.CategoryName, StringComparer.CurrentCultureIgnoreCase)
                .First().Key;

        return new VariantGroupPlan(
            parentIdentifier, existing, categoryId, categoryName, plans, GroupProblem(existing, plans, text));
    }

    /// <summary>
    /// The checks run in order and the first match decides the message. For example, a
    /// serial-numbered child of the wrong kind reports the kind problem. Null means the child is
    /// ready.
    /// </summary>
    static string? ChildProblem(
        VariantSource child, ProductKind kind, VariantSource? existing, Func<string, string> text)
    {
        if (existing is not null && existing.VariantIdentifiers.Contains(child.Identifier, StringComparer.OrdinalIgnoreCase))
            return text("VariantsChildAlreadyVariant");
        if (child.Kind != ProductKind.Stock && child.Kind != ProductKind.Service)
            return text("VariantsChildKind");
        if (child.Kind != kind)
            return text("VariantsChildOtherKind");
        if (child.SupportsInstances)
            return text("VariantsChildSerial");
        if (child.VariantIdentifiers.Count > 0)
            return text("VariantsChildHasVariants");
        return null;
    }

    static string? GroupProblem(VariantSource? existing, IReadOnlyList<VariantChildPlan> children, Func<string, string> text)
    {
        // Parent checks come first, so a bad parent hides the child-count checks.
        if (existing is { Kind: not (ProductKind.Stock or ProductKind.Service) })
            return text("VariantsParentKind");
        if (existing?.SupportsInstances == true)
            return text("VariantsParentSerial");
        if (children.Count == 0)
            return text("VariantsNoChildren");
        // A group with children that all carry a problem has nothing left to convert.
        if (children.All(it => it.Problem is not null))
            return text("VariantsNoReadyChildren");
        return null;
    }

    public static string OldIdentifier(string identifier) => identifier + OldSuffix;

    /// <summary>
    /// To linjer pr. lag med beholdning: ud af den gamle vare, og ind på forælderen som varianten,
    /// med lagets kostpris og oprindelige lagerdato.
    /// </summary>
    public static IReadOnlyList<VariantStockLine> StockLines(
        int oldProductId, int parentId, int variantId, IReadOnlyList<ObsolescenceLayer> layers) =>
        layers.Where(it => it.Count > 0)
            .SelectMany(layer => new[]
            {
                new VariantStockLine(oldProductId, null, layer.OrganizationalUnitId, layer.LocationId,
                    -layer.Count, layer.CostPrice, null),
                new VariantStockLine(parentId, variantId, layer.OrganizationalUnitId, layer.LocationId,
                    layer.Count, layer.CostPrice, layer.OriginalStockDate),
            })
            .ToList();
}

/// <param name="VariantId">null = den gamle artikel, ellers varianten på forælderen.</param>
public sealed record VariantStockLine(
    int ProductId, int? VariantId, int OrganizationalUnitId, int LocationId,
    decimal Count, decimal CostPrice, DateTimeOffset? StockDate);

/// <summary>
/// Outcome for a single child, with its group, a message and whether that child's step failed.
/// </summary>
public sealed record VariantResult(VariantGroupPlan Group, VariantChildPlan Child, string Message, bool Failed);

public sealed record VariantStockAppendix(string Journal, int AppendixNo);
