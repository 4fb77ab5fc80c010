/*
 * Validates the step's parameters, signs in to Power BI, finds the workspace, report and dataset,
 * and then writes each requested format of the chosen pages into one folder, which can then be
 * mailed. PDF, PowerPoint and PNG come from the service's export-to-file job, which is started and
 * then polled until it ends. Excel is built locally instead: the .pbix's visuals are turned into
 * DAX and run over XMLA. A row-level-security identity is resolved once, from a SQL lookup of the
 * user, and is shared by every format. When no output folder is set, the files go to a temporary
 * folder that is deleted after mailing.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.EmailExportAction;
using Qualara.SyncTool.Actions.PowerBiPublishAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Microsoft.Data.SqlClient;
using Microsoft.PowerBI.Api;
using Microsoft.PowerBI.Api.Models;

namespace Qualara.SyncTool.Actions.PowerBiExportAction;

/// <summary>
/// Renders pages of a MisaviaBI report to PDF (or Excel / PowerPoint / PNG), exactly as the report
/// looks in Power BI — visuals, filters, formatting — and, optionally, mails the file(s) to the
/// recipients configured on the step.
///
/// The export renders as a Misavia user via the dataset's row-level roles and runs on the Fabric
/// capacity, so the job needs the capacity running; export to PDF/PowerPoint must be allowed in
/// the Power BI tenant settings.
/// </summary>
public class PowerBiExportAction : BaseAction
{
    /// <summary>
    /// The model's security role, applied to every effective identity.
    /// </summary>
    private const string RoleName = "MisaviaUser";

    public override string ActionName => "PowerBI Export & Mail";

    public PowerBiExportAction(ModelController modelController) : base(modelController)
    {
        SupportExecute = true;
        SupportEmail = true;
        RequiresDirectDatabaseAccess = true;
    }

    public override string GetLocalizedActionName() => ActionName;

    public override List<ParameterInfo> GetParameters()
    {
        // The base parameters come first and these are appended with their defaults; FileBaseName
        // substitutes the <Page> and <Date> placeholders in the FileName default.
        var res = base.GetParameters();
        res.AddRange([
            new ParameterInfo { ParameterName = "PowerBiTenantId", ParameterValue = "", SupportOverwrite = false },
            new ParameterInfo { ParameterName = "PowerBiClientId", ParameterValue = "", SupportOverwrite = false },
            new ParameterInfo { ParameterName = "PowerBiClientSecret", ParameterValue = "", SupportOverwrite = false },
            new ParameterInfo { ParameterName = "PowerBiWorkspaceName", ParameterValue = $"MisaviaBI - <TenantName> <OrganizationalUnit>" },
            new ParameterInfo { ParameterName = "PowerBiDatasetName", ParameterValue = "MisaviaBI" },
            new ParameterInfo { ParameterName = "PowerBiReportName", ParameterValue = "MisaviaBI" },
            new ParameterInfo { ParameterName = "AzureSqlConnectionString", ParameterValue = "", SupportOverwrite = false },
            new ParameterInfo
            {
                ParameterName = "PbixPath",
                ParameterValue = ""
            },
            new ParameterInfo { ParameterName = "ReportPages", ParameterValue = "Forside" },
            new ParameterInfo { ParameterName = "ExportFormats", ParameterValue = "PDF" },
            new ParameterInfo { ParameterName = "ReportAsUser", ParameterValue = "" },
            new ParameterInfo { ParameterName = "ReportFilter", ParameterValue = "" },
            new ParameterInfo { ParameterName = "FileName", ParameterValue = "MisaviaBI <Page> <Date>" },
            new ParameterInfo { ParameterName = "OutputFolder", ParameterValue = "" },
            new ParameterInfo { ParameterName = "SendMail", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "Locale", ParameterValue = "da-DK" },
            new ParameterInfo { ParameterName = "ExportTimeoutSeconds", ParameterValue = "600" }
        ]);
        return res;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);
        var step = Model.Settings.ActiveStepSettings;
        // A missing parameter becomes an empty string, so the whitespace checks below need no
        // separate null handling.
        string pl(string name) => step.GetParameterValue(name) ?? "";

        var tenantId = pl("PowerBiTenantId");
        var clientId = pl("PowerBiClientId");
        // The raw parameter is passed as a delegate, so the resolver decides how and whether to
        // read it; a null result becomes empty and then fails the required-credentials check.
        var clientSecret = PowerBiServiceClient.ResolveClientSecret(() => step.GetParameterValue("PowerBiClientSecret")) ?? "";
        var workspaceName = pl("PowerBiWorkspaceName");
        var datasetName = pl("PowerBiDatasetName");
        var reportName = pl("PowerBiReportName");
        var pageTitles = SplitList(pl("ReportPages"));
        var formats = ParseFormats(pl("ExportFormats"));
        // Any value other than "false" (case ignored), including an empty one, means the files are
        // mailed.
        var sendMail = !string.Equals(pl("SendMail"), "false", StringComparison.OrdinalIgnoreCase);
        // Of all the parameters, only OutputFolder goes through parameter replacement here; an
        // empty result means a temporary folder is used later.
        var outputFolder = _modelController.ReplaceParameterValues(pl("OutputFolder"));

        // All of these checks run before any network call, so a misconfigured step fails before
        // sign-in and before any export starts.
        if (string.IsNullOrWhiteSpace(tenantId) || string.IsNullOrWhiteSpace(clientId) || string.IsNullOrWhiteSpace(clientSecret))
            throw new InvalidOperationException($"PowerBiTenantId, PowerBiClientId and PowerBiClientSecret are all required.");
        if (string.IsNullOrWhiteSpace(workspaceName) || string.IsNullOrWhiteSpace(datasetName))
            throw new InvalidOperationException($"PowerBiWorkspaceName and PowerBiDatasetName are required.");
        if (pageTitles.IsEmpty())
            throw new InvalidOperationException("ReportPages names no page.");
        if (!sendMail && string.IsNullOrWhiteSpace(outputFolder))
            throw new InvalidOperationException("SendMail=false needs an OutputFolder — otherwise the files go nowhere.");
        if (sendMail && string.IsNullOrWhiteSpace(step.ExportCustomSqlOptions.ToEmailAddress))
            throw new InvalidOperationException($"No recipient: fill in the step's e-mail To address (an address, several separated by ';', or a distribution list).");

        // The client is disposed when the method returns, after every export and the mail have
        // finished.
        using var pbi = PowerBiServiceClient.Create(tenantId, clientId, clientSecret, cancellationToken);
        var workspace = pbi.FindWorkspace(workspaceName) ?? throw new InvalidOperationException($"Workspace '{workspaceName}' not found.");
        // An empty report name falls back to the dataset name, so a step with only the dataset
        // name set still finds a report of the same name.
        var report = pbi.FindReport(workspace.Id, string.IsNullOrWhiteSpace(reportName) ? datasetName : reportName)
                     ?? throw new InvalidOperationException($"Report '{reportName}' not found in workspace '{workspaceName}'.");
        // The dataset is taken from the report's own DatasetId, not looked up by
        // PowerBiDatasetName; its security flags drive ResolveIdentity, while the Excel path still
        // connects by datasetName.
        var dataset = pbi.Client.Datasets.GetDatasetInGroup(workspace.Id, report.DatasetId);

        var identity = ResolveIdentity(dataset, pl("ReportAsUser"), pl("AzureSqlConnectionString"));

        // Pages are resolved once, in ReportPages order, and reused for every format, so a wrong
        // title fails before any file is written.
        var pages = ResolvePages(pbi, workspace.Id, report.Id, pageTitles);

        // The temporary folder name carries a new GUID, so concurrent runs never share a folder;
        // CreateDirectory also creates missing parents and leaves an existing folder untouched.
        var exportFolder = string.IsNullOrWhiteSpace(outputFolder)
            ? Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"MisaviaBI_export_{Guid.NewGuid():N}")).FullName
            : Directory.CreateDirectory(outputFolder).FullName;
        // Every format shares one base name and differs only by extension, which is why
        // ParseFormats keeps one format per extension.
        var baseName = FileBaseName(pl("FileName"), pages.Select(it => it.DisplayName).ToList());
        var files = new List<string>();
        try
        {
            foreach (var format in formats)
            {
                var path = Path.Combine(exportFolder, baseName + format.Extension);
                // Excel needs the .pbix and the XMLA credentials rather than the export job, so it
                // takes a separate path.
                if (format.Excel)
                    ExportExcel(path, pages, identity, tenantId, clientId, clientSecret, workspaceName, datasetName, pl("PbixPath"), pl("ReportFilter"));
                else
                    ExportFile(pbi, workspace.Id, report.Id, format.FileFormat, path, pages, identity, dataset.Id, cancellationToken);
                // A path is recorded only after its export returns, and any failure in a later
                // format throws before the mail is sent.
                files.Add(path);
                AddToJobResult($"Created {Path.GetFileName(path)}.");
            }

            if (sendMail)
            {
                var subject = _modelController.ReplaceParameterValues(step.ExportCustomSqlOptions.Subject ?? "");
                // An empty subject after replacement falls back to the file base name.
                if (string.IsNullOrWhiteSpace(subject)) subject = baseName;

                var body = _modelController.ReplaceParameterValues(step.ExportCustomSqlOptions.Body ?? "");
                // The default body HTML-encodes the page titles and the date, so characters such
                // as & or < in a title show as text.
                if (string.IsNullOrWhiteSpace(body))
                    body = $"<p>{System.Net.WebUtility.HtmlEncode($"MisaviaBI: {pages.Select(it => it.DisplayName).AsJoinedString()} — {DateTime.Now:dd-MM-yyyy}.")}</p>";

                new EmailSender().SendEmail(step, subject, body, files);
                AddToJobResult($"Mailed {files.Count} file(s) to {step.ExportCustomSqlOptions.ToEmailAddress}.");
            }
        }
        finally
        {
            // Files in a temporary folder exist only to be mailed.
            if (string.IsNullOrWhiteSpace(outputFolder))
                TryDeleteDirectory(exportFolder);
        }
    }

    /// <summary>
    /// Misavia users are rows in dim_employees (found by name, e-mail or id) and their
    /// organisational units are dim_user_ou. The row-level role is applied with a CustomData that
    /// carries the user id, and the export refuses to run when that user sees no organisational
    /// unit at all, because then every filtered visual comes out empty rather than denied.
    /// </summary>
    private ReportIdentity? ResolveIdentity(Microsoft.PowerBI.Api.Models.Dataset dataset, string reportAsUser, string dwConnectionString)
    {
        // Comparing with true treats a null flag the same as false: the export runs with no
        // identity.
        if (dataset.IsEffectiveIdentityRequired != true)
        {
            AddToJobResult($"The model '{dataset.Name}' has no row-level security — the export shows all data in the dataset.");
            return null;
        }

        // ReportAsUser wins when set; otherwise the export runs as the user of the current
        // session.
        var login = string.IsNullOrWhiteSpace(reportAsUser) ? ActiveSessionInfo.User : reportAsUser.Trim();
        if (string.IsNullOrWhiteSpace(login))
            throw new InvalidOperationException("The model uses row-level security, so the export must run as a Misavia user: set ReportAsUser.");
        if (string.IsNullOrWhiteSpace(dwConnectionString))
            throw new InvalidOperationException($"AzureSqlConnectionString is needed to look up the Misavia user '{login}'.");

        var (userId, orgUnits) = LookUpUser(dwConnectionString, login);
        // A user with zero organisational units would get empty visuals rather than an error, so
        // the run stops here.
        if (orgUnits == 0)
            throw new InvalidOperationException($"The Misavia user '{login}' has access to no organisational unit in MisaviaBI, so the report would be empty. Nothing is sent.");

        // The role is named only when the dataset demands roles; otherwise the identity is sent
        // with no roles.
        var role = dataset.IsEffectiveIdentityRolesRequired == true ? RoleName : null;
        // The user id goes into CustomData as invariant-culture text, so it never carries group
        // separators or other culture formatting.
        var effective = new EffectiveIdentity(login, null, [dataset.Id], role != null ? [role] : null, userId.ToString(CultureInfo.InvariantCulture));
        AddToJobResult($"Exporting as Misavia user '{login}' (id {userId}, {orgUnits} organisational unit(s)).");
        return new ReportIdentity(effective, userId, role);
    }

    private static (long userId, int orgUnits) LookUpUser(string dwConnectionString, string login)
    {
        // The connection is opened for this single lookup and disposed when the method returns.
        using var conn = new SqlConnection(dwConnectionString);
        conn.Open();
        using var cmd = conn.CreateCommand();
        // The login may match a name, an e-mail or the id as text; ORDER BY puts name matches
        // first, so if "42" is one employee's id and another's name, TOP 1 returns the name match.
        // The subquery counts the matched employee's rows in dim_user_ou.
        cmd.CommandText = """
                          SELECT TOP 1 e.employee_id, (SELECT COUNT(*) FROM dim_user_ou u WHERE u.user_id = e.employee_id)
                          FROM dim_employees e
                          WHERE e.name = @login OR e.email = @login OR CAST(e.employee_id AS nvarchar(20)) = @login
                          ORDER BY CASE WHEN e.name = @login THEN 0 ELSE 1 END
                          """;
        // The login is bound as a parameter and never spliced into the SQL text.
        cmd.Parameters.AddWithValue("@login", login);
        using var reader = cmd.ExecuteReader();
        if (!reader.Read())
            throw new InvalidOperationException($"No Misavia user with login, e-mail or id '{login}' in MisaviaBI's data (dim_employees).");
        // Convert accepts whichever integer type the driver returns for the id and the count.
        return (Convert.ToInt64(reader.GetValue(0), CultureInfo.InvariantCulture), Convert.ToInt32(reader.GetValue(1), CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The pages to render: exact titles, in the given order. Case is ignored, but a title that
    /// names nothing is an error that lists what exists — a wrong name must not cost a silent skip.
    /// </summary>
    private static List<Page> ResolvePages(PowerBiServiceClient pbi, Guid workspaceId, Guid reportId, List<string> titles)
    {
        // Pages are fetched once and every title is matched against that list; a title listed
        // twice yields the page twice, and when two pages share a title the first one wins.
        var all = pbi.Client.Reports.GetPagesInGroup(workspaceId, reportId).Value;
        var result = new List<Page>();
        foreach (var title in titles)
        {
            var page = all.FirstOrDefault(it => string.Equals(it.DisplayName, title, StringComparison.OrdinalIgnoreCase))
                       ?? throw new InvalidOperationException($"ReportPages: no report page is titled '{title}'. Available page titles: {all.Select(it => it.DisplayName).OrderBy(it => it).AsJoinedString()}.");
            result.Add(page);
        }

        return result;
    }

    private void ExportFile(PowerBiServiceClient pbi, Guid workspaceId, Guid reportId, FileFormat format, string path,
        List<Page> pages, ReportIdentity? identity, string datasetId, CancellationToken cancellationToken)
    {
        var step = Model.Settings.ActiveStepSettings;
        var filter = step.GetParameterValue("ReportFilter");
        var locale = step.GetParameterValue("Locale");
        // A missing, non-numeric, zero or negative timeout falls back to 600 seconds.
        var timeout = int.TryParse(step.GetParameterValue("ExportTimeoutSeconds"), out var seconds) && seconds > 0 ? seconds : 600;

        // The locale defaults to da-DK, ReportFilter is passed in URL filter syntax as a
        // report-level filter, and Identities stays null when the dataset has no row-level
        // security.
        var configuration = new PowerBIReportExportConfiguration
        {
            Settings = new ExportReportSettings { Locale = string.IsNullOrWhiteSpace(locale) ? "da-DK" : locale },
            Pages = pages.Select(it => new ExportReportPage(it.Name)).ToList(),
            ReportLevelFilters = string.IsNullOrWhiteSpace(filter) ? null : [new ExportFilter(filter)],
            Identities = identity is null ? null : [identity.Effective]
        };

        AddToJobResult($"Exporting {pages.Count} page(s) as {format}...");
        var export = pbi.Client.Reports.ExportToFileInGroup(workspaceId, reportId,
            new ExportReportRequest(format, configuration));

        // The deadline starts after the export request returns, so the time to start the job is
        // not counted.
        var deadline = DateTime.UtcNow.AddSeconds(timeout);
        while (export.Status is ExportState.Running or ExportState.NotStarted)
        {
            if (DateTime.UtcNow > deadline)
                throw new TimeoutException($"The {format} export did not finish within {timeout} seconds ({export.PercentComplete}% done). Is the Fabric capacity running?");
            // WaitOne returns true only when cancellation is signalled, so the five-second pause
            // between status polls also reacts to cancellation at once.
            if (cancellationToken.WaitHandle.WaitOne(TimeSpan.FromSeconds(5))) cancellationToken.ThrowIfCancellationRequested();
            export = pbi.Client.Reports.GetExportToFileStatusInGroup(workspaceId, reportId, export.Id);
        }

        // Any end state other than Succeeded, such as Failed, is an error.
        if (export.Status != ExportState.Succeeded)
            throw new InvalidOperationException($"The {format} export ended with status {export.Status}. Is the Fabric capacity running, and is export to PDF/PowerPoint allowed in the Power BI tenant settings?");

        using var stream = pbi.Client.Reports.GetFileOfExportToFileInGroup(workspaceId, reportId, export.Id);
        // File.Create overwrites a file already at this path, for example one left by an earlier
        // run in the same OutputFolder.
        using var file = File.Create(path);
        stream.CopyTo(file);
    }

    /// <summary>
    /// Excel is built from the report's own definition — the .pbix — by running each visual's
    /// query as DAX against the dataset via XMLA. Because the queries run with the user's role and
    /// custom data, the role filters them; because the DAX is built from the report, the numbers
    /// are the ones the report shows.
    /// </summary>
    private void ExportExcel(string path, List<Page> pages, ReportIdentity? identity, string tenantId, string clientId, string clientSecret,
        string workspaceName, string datasetName, string pbixPath, string reportFilter)
    {
        // The .pbix must exist on the machine running the job; the export service is not used for
        // Excel.
        if (string.IsNullOrWhiteSpace(pbixPath) || !File.Exists(pbixPath))
            throw new InvalidOperationException($"Excel is built from the report definition in the .pbix: set PbixPath to the MisaviaBI .pbix (currently '{pbixPath}').");

        AddToJobResult($"Building Excel from the report definition in {Path.GetFileName(pbixPath)} (built {File.GetLastWriteTime(pbixPath):dd-MM-yyyy HH:mm}).");
        var report = PbirReportDefinition.LoadFromPbix(pbixPath);
        var builder = new PbirDaxBuilder(DanishToday());
        // The same ReportFilter the file export passes as-is is turned into TREATAS filters here,
        // so both paths filter alike.
        var urlFilters = UrlFilterToDax(reportFilter);

        // The XMLA session carries the identity's role and CustomData; when there is an identity,
        // it is checked against the looked-up user id before any query runs.
        using var xmla = XmlaQueryRunner.Open(tenantId, clientId, clientSecret, workspaceName, datasetName, identity?.Role, identity?.Effective.CustomData);
        if (identity != null) xmla.VerifyIdentity(identity.UserId);

        var sheets = new List<ExcelPage>();
        foreach (var page in pages)
        {
            var plan = builder.BuildPage(report, report.FindPage(page.DisplayName), urlFilters);
            plan.Warnings.Each(AddToJobResult);

            var kpis = new List<(string Header, object? Value)>();
            // Each key-figure query is read as a single row and its headers are matched by
            // position; a missing row or a short row leaves the value null, e.g. three headers and
            // a two-value row give null for the third.
            foreach (var query in plan.KeyFigures)
            {
                var row = xmla.Query(query.Dax).Rows.FirstOrDefault();
                for (var i = 0; i < query.Headers.Count; i++)
                    kpis.Add((query.Headers[i], row != null && i < row.Length ? row[i] : null));
            }

            // ToList runs every table query for this page before the sheet is added.
            var tables = plan.Tables.Select(it => new ExcelTable(it.Title, it.Headers, xmla.Query(it.Dax).Rows)).ToList();
            sheets.Add(new ExcelPage(page.DisplayName, kpis, tables));
        }

        // When an identity is present, the sheet's title line names the user the figures were
        // computed as.
        var who = identity is null ? "" : $" som {identity.Effective.Username} ser dem";
        ExcelPageWriter.Write(path, $"MisaviaBI, dannet {DateTime.Now:dd-MM-yyyy HH:mm}{who}", sheets);
    }

    /// <summary>
    /// The report filter, in Power BI's URL filter syntax, as DAX: clauses joined by <c> and </c>,
    /// each of the forms <c>Table/Field eq 'value'</c> and <c>Table/Field in ('a', 'b')</c>, where
    /// the table and field names carry Power BI's own escaping (<c>_xHHHH_</c> for characters that
    /// are not allowed in a Power BI identifier, e.g. the space in "Dato sidst opdateret").
    /// </summary>
    internal static List<string> UrlFilterToDax(string? filter)
    {
        // An empty filter yields no clauses, so the Excel queries run unfiltered.
        var result = new List<string>();
        if (string.IsNullOrWhiteSpace(filter)) return result;

        // The lookahead allows a split only where an even number of quotes follows, so " and "
        // inside a quoted value stays put: "T/F eq 'a and b' and T/G eq 'c'" becomes two clauses.
        foreach (var part in System.Text.RegularExpressions.Regex.Split(filter.Trim(), @"\s+and\s+(?=(?:[^']*'[^']*')*[^']*$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
        {
            // The table runs up to the first slash, the field has no whitespace, and the operator
            // must be eq or in; anything else throws naming the clause.
            var match = System.Text.RegularExpressions.Regex.Match(part.Trim(), @"^(?<table>[^/]+)/(?<field>\S+)\s+(?<op>eq|in)\s+(?<value>.+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (!match.Success) throw new InvalidOperationException($"ReportFilter: cannot read '{part}'. Use Table/Field eq 'value' or Table/Field in ('a','b'), joined with 'and'.");

            // Names are decoded first and then escaped for DAX: quotes are doubled in the table
            // name and closing brackets in the field name, e.g. Dim_x0020_Date/Year gives 'Dim
            // Date'[Year].
            var column = $"'{UrlName(match.Groups["table"].Value).Replace("'", "''")}'[{UrlName(match.Groups["field"].Value).Replace("]", "]]")}]";
            var body = match.Groups["value"].Value.Trim();
            // Only the outer parentheses of an in list are removed; the values are split by the
            // pattern below.
            if (string.Equals(match.Groups["op"].Value, "in", StringComparison.OrdinalIgnoreCase))
                body = body.TrimStart('(').TrimEnd(')');
            // Quoted values have '' unescaped and are re-quoted by DaxString; unquoted tokens such
            // as numbers pass through as written, so in ('a', 5) yields one string and the bare
            // token 5.
            var values = System.Text.RegularExpressions.Regex.Matches(body, @"'((?:[^']|'')*)'|[^,\s]+")
                .Select(it => it.Groups[1].Success ? PbirDaxBuilder.DaxString(it.Groups[1].Value.Replace("''", "'")) : it.Value)
                .ToList();
            // TREATAS applies the value list to the column, and eq becomes a one-value list.
            result.Add($"TREATAS({{ {values.AsJoinedString()} }}, {column})");
        }

        return result;
    }

    /// <summary>
    /// Each _xHHHH_ becomes the single character with that hexadecimal code; other text is kept as
    /// is.
    /// </summary>
    private static string UrlName(string name)
        => System.Text.RegularExpressions.Regex.Replace(name, @"_x([0-9A-Fa-f]{4})_", it => ((char)Convert.ToInt32(it.Groups[1].Value, 16)).ToString());

    private static List<ExportFormat> ParseFormats(string value)
    {
        var result = new List<ExportFormat>();
        // An empty value means PDF alone.
        foreach (var name in SplitList(string.IsNullOrWhiteSpace(value) ? "PDF" : value))
        {
            var format = name.ToUpperInvariant() switch
            {
                "PDF" => new ExportFormat(".pdf", FileFormat.PDF, Excel: false),
                "EXCEL" or "XLSX" => new ExportFormat(".xlsx", FileFormat.PDF, Excel: true),
                "POWERPOINT" or "PPTX" => new ExportFormat(".pptx", FileFormat.PPTX, Excel: false),
                "PNG" => new ExportFormat(".zip", FileFormat.PNG, Excel: false),
                _ => throw new InvalidOperationException($"ExportFormats: unknown format '{name}'. Use PDF, Excel, PowerPoint or PNG.")
            };
            // Formats are deduplicated by extension, so "Excel, XLSX" writes one .xlsx, and the
            // first spelling wins.
            if (result.All(it => it.Extension != format.Extension)) result.Add(format);
        }

        return result;
    }

    private string FileBaseName(string? template, List<string> pageTitles)
    {
        // Placeholders are matched case-insensitively: <Page> becomes the joined page titles and
        // <Date> becomes today's local date as year-month-day.
        var name = (string.IsNullOrWhiteSpace(template) ? "MisaviaBI <Page> <Date>" : template)
            .Replace("<Page>", pageTitles.AsJoinedString(), StringComparison.OrdinalIgnoreCase)
            .Replace("<Date>", DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        // Parameter replacement runs after the placeholders, so its output is also passed through
        // the invalid-character filter below.
        name = _modelController.ReplaceParameterValues(name);

        var invalid = Path.GetInvalidFileNameChars();
        // Each character that is invalid in a file name becomes an underscore, and the result is
        // trimmed.
        return new string(name.Select(it => invalid.Contains(it) ? '_' : it).ToArray()).Trim();
    }

    /// <summary>
    /// The .Date keeps the calendar day in that time zone, which can differ from the UTC day around
    /// midnight.
    /// </summary>
    private static DateTime DanishToday()
    {
        try
        {
            return TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Romance Standard Time").Date;
        }
        catch (TimeZoneNotFoundException)
        {
            // The TZ database names are what the .NET runtime understands on Linux.
            return TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Europe/Copenhagen").Date;
        }
    }

    /// <summary>
    /// Empty entries are dropped, so "a,,b" yields two items and a blank value yields none.
    /// </summary>
    private static List<string> SplitList(string value) =>
        value.Split(',').Select(it => it.Trim()).Where(it => it.Length > 0).ToList();

    /// <summary>
    /// Only IO and permission errors are swallowed, so a failed cleanup neither hides the export's
    /// own exception nor fails a run that succeeded.
    /// </summary>
    private static void TryDeleteDirectory(string directory)
    {
        try
        {
            Directory.Delete(directory, recursive: true);
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }

    /// <summary>
    /// Who the export renders as, with the role that holds the model's row-level filters.
    /// </summary>
    private sealed record ReportIdentity(EffectiveIdentity Effective, long UserId, string? Role);

    /// <summary>
    /// When Excel is true, ProcessInternal calls ExportExcel and does not pass the FileFormat on.
    /// </summary>
    private sealed record ExportFormat(string Extension, FileFormat FileFormat, bool Excel);
}
