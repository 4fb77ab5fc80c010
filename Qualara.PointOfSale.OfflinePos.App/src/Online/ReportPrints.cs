/*
 * Fetches PDF renderings of sales documents and other reports from the reporting service and lists
 * the reports available for a tag or for the print menu. The document methods pass a tag, a
 * parameter name and an id to the private RenderAsync. That method asks PreferenceAsync for the
 * report, printer and copy count, which come from tag preferences scoped to the configured
 * organizational unit, and then copies the generated PDF stream into a byte array. The public
 * RenderAsync overloads render a known report id with arguments built by the caller. BookingAsync
 * first looks its report up by system name. Each service call runs inside a callback passed to
 * _access.Session.CallAsync, which supplies the container that resolves the clients.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.Reports.Web.ServiceClients;

using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Udskrivning fra kassen. Sapera danner dokumentets rapport som PDF; rapport, printer og antal kopier
/// tages fra Saperas præferencer for dokumentets tag.
/// </summary>
public sealed class ReportPrints
{
    /// <summary>
    /// Its Session is the only route to the service clients; every method resolves clients inside
    /// Session.CallAsync.
    /// </summary>
    private readonly RegisterAccess _access;
    /// <summary>
    /// Supplies OrganizationalUnitId, which scopes the tag-preference lookups in ReportsForAsync
    /// and PreferenceAsync.
    /// </summary>
    private readonly Qualara.PointOfSale.OfflinePos.App.PosDeviceOptions _options;

    /// <summary>Sapera-taggen for hver rapporttype.</summary>
    public const string SalesOrderTag = "Financial.SalesOrder";
    public const string InvoiceTag = "Financial.Invoice";
    public const string QuoteTag = "Financial.SalesOrderQuote";
    /// <summary>
    /// SaleAsync is the only document method that sends its id as a string parameter; the others
    /// send an integer.
    /// </summary>
    public const string SaleTag = "PointOfSale.NewSale";

    /// <summary>Etiketkladde.</summary>
    public const string LabelDraftTag = "Inventory.LabelDraft";
    /// <summary>Rapporterne under udskriv-knappen (kassens hoved).</summary>
    public const string PrintMenuTag = "PrintButtonReportTag";

    /// <summary>Sapera-taggen for kundeoplysningerne.</summary>
    public const string CustomerTag = "Actors.DirectoryReports.CustomerEdit";
    /// <summary>Lagerkladde.</summary>
    public const string StockDraftTag = "Inventory.StockDraft";

    public ReportPrints(RegisterAccess access, PosDeviceOptions options)
    {
        _access = access;
        _options = options;
    }

    /// <summary>Ordren som Sapera renderer den.</summary>
    public Task<ReportDocument> SalesOrderAsync(int salesOrderId, string name, int? reportId = null)
        => RenderAsync(SalesOrderTag, "salesOrderId", salesOrderId, name, reportId);

    /// <summary>Fakturaen som Sapera renderer den.</summary>
    public Task<ReportDocument> InvoiceAsync(int invoiceId, string name, int? reportId = null)
        => RenderAsync(InvoiceTag, "invoiceId", invoiceId, name, reportId);

    /// <summary>Tilbuddet som Sapera renderer det.</summary>
    public Task<ReportDocument> QuoteAsync(int quoteId, string name)
        => RenderAsync(QuoteTag, "salesOrderQuoteId", quoteId, name,
            null);

    /// <summary>Kvitteringen som Sapera renderer den.</summary>
    public Task<ReportDocument> SaleAsync(int saleId, string name, int? reportId = null)
        => RenderAsync(SaleTag, "saleId", saleId, name, reportId,
            ReportParameterKind.String);

    /// <summary>Etiketten for en kladdelinje.</summary>
    public Task<ReportDocument> LabelDraftAsync(int labelDraftId, string name)
        => RenderAsync(LabelDraftTag, "parentEntityId", labelDraftId, name,
            null);

    /// <summary>
    /// Rapporterne for tagget, hver med sit rapport-id: de der har en præference til print eller PDF,
    /// ellers alle rapporter med tagget. Tom når der ikke er nogen.
    /// </summary>
    public async Task<IReadOnlyList<(int ReportId, string Name)>> ReportsForAsync(string tag)
    {
        // Makes two service calls in one session: tag preferences first, then the full report list
        // for the tag.
        return await _access.Session.CallAsync(async clients =>
        {
            var report = await clients.Resolve<IReportTagApiServiceAsyncClient>()
                .GetTagPreferencesLevelByTagAsync(new GetTagPreferencesLevelByTagRequest
                {
                    TagSystemName = tag,
                    OrganizationalUnitId = _options.OrganizationalUnitId.ToOptional(),
                });
            // A missing result or missing preference list becomes an empty list. Only print- or
            // PDF-capable entries are kept, ordered by Order and then Id so that ties come out in
            // a fixed order.
            var preferences = report.UnwrapValue().GetValueOrDefault()
                ?.Preferences?.Where(it => it.IsPrintSupported || it.IsPdfSupported)
                .OrderBy(it => it.Order).ThenBy(it => it.Id).ToList() ?? new List<TagReportPreferences>();

            // The full list serves two purposes: it names the preferred reports, and it is the
            // fallback when there are no preferences.
            var all = await clients.Resolve<IReportApiServiceAsyncClient>().GetReportsByTagNameAsync(
                new GetReportsByTagNameRequest { SystemName = tag });
            // Keyed by report id, with SystemName used when DisplayName is null; duplicate ids in
            // the response would make ToDictionary throw.
            var names = all.UnwrapValue().ToDictionary(it => it.Id, it => it.DisplayName ?? it.SystemName);

            // With preferences, each report id appears once, at the position of its first
            // preference. A report missing from the tag list is named by its id, so report 17
            // becomes "#17". Without preferences, all tagged reports are returned in the order the
            // service sent them.
            return preferences.Count > 0
                ? preferences.DistinctBy(it => it.ReportId)
                    .Select(it => (it.ReportId, names.GetValueOrDefault(it.ReportId) ?? $"#{it.ReportId}")).ToList()
                : all.UnwrapValue().Select(it => (it.Id, it.DisplayName ?? it.SystemName)).ToList();
        });
    }

    /// <summary>Posteringsudskriften for den valgte postering.</summary>
    /// <param name="bookingOperationId">Den valgte posterings id.</param>
    /// <param name="name">Titlen på udskriften.</param>
    public async Task<ReportDocument> BookingAsync(int bookingOperationId, string name)
    {
        // Looks up the report by its fixed system name; a null result throws the localized "no
        // report" message.
        var report = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<IReportApiServiceAsyncClient>().GetReportBySystemNameAsync(
                new GetReportBySystemNameRequest { SystemName = "Accounting.BookingOperationEntries" })).UnwrapValue().GetValueOrDefault())
            ?? throw new InvalidOperationException(Texts.L("Sapera har ingen rapport til udskriften."));

        // Goes through the overload that skips preferences, so the document has no logical printer
        // and keeps the default copies.
        return await RenderAsync(report.Id, name, new[]
        {
            new ReportArgument("parentEntityId", ReportParameterKind.Integer, bookingOperationId),
        });
    }

    /// <summary>
    /// Dokumentet med tagget: rapporten er den angivne eller Saperas præference, og printer og
    /// kopier følger præferencen.
    /// </summary>
    private async Task<ReportDocument> RenderAsync(string tag, string parameter, int id, string name, int? reportId,
        ReportParameterKind kind = ReportParameterKind.Integer)
    {
        // All three steps share one session callback: preference lookup, generation and the byte
        // copy.
        return await _access.Session.CallAsync(async clients =>
        {
            // Runs even when reportId is given, because the printer and copy count still come from
            // the matching preference.
            var preference = await PreferenceAsync(clients, tag, reportId);
            // An explicit reportId wins over the preference. Null here means there is no
            // preference and no tagged report, so the localized message is thrown.
            var chosen = reportId ?? preference?.ReportId
                ?? throw new InvalidOperationException(Texts.L("Sapera har ingen rapport til udskriften."));
            var response = await clients.Resolve<IReportGenerationApiServiceAsyncClient>().GetGeneratedReportAsync(
                new GetGeneratedReportRequest
                {
                    ReportId = chosen,
                    Format = ReportFormat.Pdf.ToOptional(),
                    Parameters = new[]
                    {
                        new ReportParameterValue
                        {
                            // The parameter name depends on the document type. With String kind,
                            // sale 1234 is sent as invariant text "1234"; otherwise it goes in
                            // IntValue.
                            Name = parameter,
                            Value = kind == ReportParameterKind.String
                                ? new ParameterValue
                                {
                                    ParameterKind = kind,
                                    StringValue = id.ToString(CultureInfo.InvariantCulture).ToOptional(),
                                }
                                : new ParameterValue
                                {
                                    ParameterKind = kind,
                                    IntValue = id.ToOptional(),
                                },
                        },
                    },
                });
            // The generated response is disposed once its stream has been copied out into the byte
            // buffer.
            using var rendered = response.UnwrapValue();
            using var buffer = new MemoryStream();
            await rendered.Stream.CopyToAsync(buffer);
            // A body under five bytes cannot hold even the PDF header "%PDF-", so it is rejected
            // as an empty rendering.
            if (buffer.Length < 5) throw new InvalidOperationException(
                Texts.L("Sapera sendte en tom udskrift. Rapportserveren kunne ikke danne rapporten."));
            // Copies are clamped to at least 1, so a preference quantity of 0 or no preference
            // gives one copy. Without a preference the printer is null.
            return new ReportDocument(name, buffer.ToArray())
            {
                LogicalPrinter = preference?.Printer,
                Copies = Math.Max(1, preference?.Copies ?? 1),
            };
        });
    }

    /// <summary>
    /// Rapporterne under udskriv-knappen, grupperet efter deres undertag under <paramref name="tagName"/>;
    /// rapporter uden et sådant tag samles under "Øvrige".
    /// </summary>
    public async Task<IReadOnlyList<ReportGroup>> PrintMenuAsync(string tagName = PrintMenuTag)
    {
        // Builds the print menu from a single report-list call for tagName.
        return await _access.Session.CallAsync(async clients =>
        {
            // Only reports carrying tagName are returned; their own Tags list then decides the
            // menu group.
            var reports = (await clients.Resolve<IReportApiServiceAsyncClient>().GetReportsByTagNameAsync(
                new GetReportsByTagNameRequest { SystemName = tagName })).UnwrapValue();
            // Each report is paired with every tag whose parent is tagName, so a report with two
            // such tags shows up in both groups. DefaultIfEmpty pairs a report with no such tag
            // with null, and these reports form a group named "Øvrige". That null group orders as
            // int.MaxValue and sorts after the numbered groups. Equal orders are sorted by name,
            // case-insensitively in the current culture. Within a group, reports are deduplicated
            // by id and sorted by name.
            return reports
                .SelectMany(report => (report.Tags ?? new List<Tag>())
                    .Where(tag => tag.Parent?.SystemName == tagName)
                    .DefaultIfEmpty()
                    .Select(tag => (Tag: tag, Report: report)))
                .GroupBy(it => it.Tag?.Id)
                .Select(group => (Order: group.First().Tag?.Order ?? int.MaxValue, Group: new ReportGroup(
                    group.First().Tag?.DisplayName ?? group.First().Tag?.SystemName ?? Texts.L("Øvrige"),
                    group.Select(it => MenuItem(it.Report)).DistinctBy(it => it.Id)
                        .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).ToList())))
                .OrderBy(it => it.Order).ThenBy(it => it.Group.Name, StringComparer.CurrentCultureIgnoreCase)
                .Select(it => it.Group).ToList();
        });
    }

    /// <summary>En rapport som menupunkt med de parametre brugeren skal udfylde.</summary>
    internal static MenuReport MenuItem(Report report) =>
        new(report.Id, report.DisplayName ?? report.SystemName,
            string.IsNullOrWhiteSpace(report.Tooltip) ? null : report.Tooltip,
            (report.Parameters ?? new List<ReportFileParameter>())
                .Where(it => it.PromptUser)
                .DistinctBy(it => it.Name)
                .Select(it => new ReportParameterInfo(
                    it.Name,
                    string.IsNullOrWhiteSpace(it.PromptText) ? it.Name : it.PromptText,
                    it.ParameterTypeKind,
                    it.IsRequired,
                    (it.ValidValues ?? new List<ReportParameterValidValue>())
                        .Select(value => (value.Value, string.IsNullOrWhiteSpace(value.Label) ? value.Value : value.Label))
                        .ToList(),
                    DefaultValue(report, it)))
                .ToList())
        {
            // A blank tooltip or help tag becomes null. Only PromptUser parameters are kept, the
            // first per name. The prompt falls back to the name, and a valid value's label falls
            // back to the value itself.
            HelpTag = string.IsNullOrWhiteSpace(report.HelpTagSystemName) ? null : report.HelpTagSystemName,
        };

    /// <summary>Brugerens standardværdi for parameteren, ellers rapportens egen.</summary>
    private static string DefaultValue(Report report, ReportFileParameter parameter)
    {
        // The user's saved default is matched on parameter name, and the first match is used.
        var userDefault = report.ParameterDefaultValues?.FirstOrDefault(value => value.ParameterName == parameter.Name);
        // Without a user default, the report's first default value is used, or null if it has
        // none.
        if (userDefault == null) return parameter.DefaultValues?.FirstOrDefault()?.Value;
        // The string value comes first, then the int, then the decimal, formatted in invariant
        // culture, so 2.5 gives "2.5" in any UI culture. Null when all three are null.
        return userDefault.StringValue
            ?? userDefault.IntValue?.ToString(CultureInfo.InvariantCulture)
            ?? userDefault.DecimalValue?.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Rapporten med de givne argumenter som PDF.</summary>
    public async Task<ReportDocument> RenderAsync(int reportId, string name,
        IReadOnlyList<ReportArgument> arguments)
    {
        // No tag preference is read, so the document carries only the name and the PDF bytes.
        return await _access.Session.CallAsync(async clients =>
        {
            // Each argument is converted by Value, which picks the typed field from the argument's
            // runtime type.
            var response = await clients.Resolve<IReportGenerationApiServiceAsyncClient>().GetGeneratedReportAsync(
                new GetGeneratedReportRequest
                {
                    ReportId = reportId,
                    Format = ReportFormat.Pdf.ToOptional(),
                    Parameters = arguments.Select(Value).ToList(),
                });
            using var rendered = response.UnwrapValue();
            using var buffer = new MemoryStream();
            await rendered.Stream.CopyToAsync(buffer);
            // Applies the same five-byte minimum as the tag-based rendering.
            if (buffer.Length < 5) throw new InvalidOperationException(
                Texts.L("Sapera sendte en tom udskrift. Rapportserveren kunne ikke danne rapporten."));
            return new ReportDocument(name, buffer.ToArray());
        });
    }

    /// <summary>
    /// Rapporten med færdige parameterværdier som PDF; kulturen sættes med, når den er angivet.
    /// </summary>
    public async Task<ReportDocument> RenderAsync(int reportId, string name,
        IList<ReportParameterValue> parameters, string culture)
    {
        return await _access.Session.CallAsync(async clients =>
        {
            // The parameters are sent unchanged. A null or empty culture leaves CultureName unset
            // instead of sending an empty name.
            var response = await clients.Resolve<IReportGenerationApiServiceAsyncClient>().GetGeneratedReportAsync(
                new GetGeneratedReportRequest
                {
                    ReportId = reportId,
                    Format = ReportFormat.Pdf.ToOptional(),
                    Parameters = parameters.ToList(),
                    CultureName = string.IsNullOrEmpty(culture) ? null : culture.ToOptional(),
                });
            using var rendered = response.UnwrapValue();
            using var buffer = new MemoryStream();
            await rendered.Stream.CopyToAsync(buffer);
            if (buffer.Length < 5) throw new InvalidOperationException(
                Texts.L("Sapera sendte en tom udskrift. Rapportserveren kunne ikke danne rapporten."));
            return new ReportDocument(name, buffer.ToArray());
        });
    }

    /// <summary>
    /// En værdi til rapportens parameter: dato, logisk værdi, heltal og decimaltal sættes i deres eget
    /// felt, alt andet som tekst.
    /// </summary>
    private static ReportParameterValue Value(ReportArgument argument)
    {
        // ParameterKind is copied from the argument whichever field is filled below, so the caller
        // must keep Kind and the value type consistent.
        var value = new ParameterValue { ParameterKind = argument.Kind };
        switch (argument.Value)
        {
            // The DateTimeOffset constructor follows the value's Kind: Utc gives offset zero,
            // while Local and Unspecified take the local offset.
            case DateTime at:
                value.DateTimeValue = new DateTimeOffset(at).ToOptional();
                break;
            case bool b:
                value.BoolValue = b.ToOptional();
                break;
            case int n:
                value.IntValue = n.ToOptional();
                break;
            case decimal m:
                value.DecimalValue = m.ToOptional();
                break;
            // Any other type goes through ToString in the current culture, so a double 1.5 becomes
            // "1,5" under a Danish culture. Null becomes an empty string.
            default:
                value.StringValue = (argument.Value?.ToString() ?? "").ToOptional();
                break;
        }
        return new ReportParameterValue { Name = argument.Name, Value = value };
    }

    /// <summary>
    /// Rapport, printer og kopier for tagget. Er en rapport angivet, bruges dens præference; ellers
    /// præferencen til automatisk eksport eller den første. Uden præference bruges den angivne rapport,
    /// og ellers den første rapport med tagget.
    /// </summary>
    private async Task<(int ReportId, string Printer, int Copies)?> PreferenceAsync(
        IAppContainer clients, string tag, int? reportId)
    {
        // Repeats the preference query of ReportsForAsync for the same organizational unit.
        var asked = await clients.Resolve<IReportTagApiServiceAsyncClient>()
            .GetTagPreferencesLevelByTagAsync(new GetTagPreferencesLevelByTagRequest
            {
                TagSystemName = tag,
                OrganizationalUnitId = _options.OrganizationalUnitId.ToOptional(),
            });
        // Uses the same filter and order as ReportsForAsync, so "first" here means lowest Order
        // and then lowest Id.
        var preferences = asked.UnwrapValue().GetValueOrDefault()
            ?.Preferences?.Where(it => it.IsPrintSupported || it.IsPdfSupported)
            .OrderBy(it => it.Order).ThenBy(it => it.Id).ToList() ?? new List<TagReportPreferences>();

        // With a reportId, only that report's preference counts. Without one, the auto-export
        // default is taken, or else the first preference.
        var given = reportId != null
            ? preferences.FirstOrDefault(it => it.ReportId == reportId)
            : preferences.FirstOrDefault(it => it.IsDefaultForAutoExport) ?? preferences.FirstOrDefault();
        // The printer is passed by its system name or as null. Quantity goes through unclamped,
        // and RenderAsync clamps it.
        if (given != null) return (given.ReportId, given.LogicalPrinter?.SystemName, given.Quantity);
        // A given report with no matching preference is used as is, with no printer and one copy,
        // and the report list is not fetched.
        if (reportId != null) return ((int) reportId, null, 1);

        // Reached only when no reportId was given and no print- or PDF-capable preference exists.
        var all = await clients.Resolve<IReportApiServiceAsyncClient>().GetReportsByTagNameAsync(
            new GetReportsByTagNameRequest { SystemName = tag });
        // Returns the first tagged report with no printer and one copy, or null when the tag has
        // no reports, which makes RenderAsync throw.
        return all.UnwrapValue().FirstOrDefault() is { } only ? (only.Id, null, 1) : null;
    }
}
