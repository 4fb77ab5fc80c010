namespace Qualara.PointOfSale.OfflinePos.App.Online;

using System.Globalization;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Reports.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Shared.Components;

/// <summary>One argument, in the kind and shape the back end's parameter list names.</summary>
public sealed record ReportArgument(string Name, ReportParameterKind Kind, object Value);

public static class ReportDefaults
{
    /// <summary>What each parameter's text box starts as: the back end's own default,
    /// except for the two the clerk would always have to type the same way — the
    /// organizational unit and <i>today</i> read from the place the device is at and
    /// the clock, not from what the back end remembers about somebody else.</summary>
    public static Dictionary<string, string> Texts(MenuReport report, DateTime today, int organizationalUnitId)
    {
        // Dates are written as yyyy-MM-dd in the invariant culture so that Parse reads them back
        // unchanged, e.g. 2024-03-05 for 5 March. Duplicate parameter names would make
        // ToDictionary throw.
        return report.Parameters.ToDictionary(
            it => it.Name,
            it => it.IsCurrentDate ? today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : it.IsOrganizationalUnit ? organizationalUnitId.ToString(CultureInfo.InvariantCulture)
                : it.Kind == ReportParameterKind.DateTime && DateTime.TryParse(it.Default, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : it.Default);
    }

    /// <summary>Making each string the kind says it is.</summary>
    public static IReadOnlyList<ReportArgument> Arguments(MenuReport report, IReadOnlyDictionary<string, string> texts)
    {
        // Blank texts are left out so the back end applies its own default; booleans are always
        // sent, because an empty box means false rather than unset.
        return report.Parameters
            .Where(it => !string.IsNullOrWhiteSpace(texts.GetValueOrDefault(it.Name)) || it.Kind == ReportParameterKind.Boolean)
            .Select(it => new ReportArgument(it.Name, it.Kind, Parse(it, texts.GetValueOrDefault(it.Name))))
            .ToList();
    }

    /// <summary>
    /// Text that fails to parse becomes null and is still sent under its name, rather than being
    /// dropped.
    /// </summary>
    private static object? Parse(ReportParameterInfo parameter, string? text)
    {
        return parameter.Kind switch
        {
            ReportParameterKind.Boolean => text is "true" or "True" or "1",
            ReportParameterKind.DateTime => DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null,
            ReportParameterKind.Integer => int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : null,
            ReportParameterKind.Float => AmountInput.Parse(text ?? ""),
            _ => text,
        };
    }
}
