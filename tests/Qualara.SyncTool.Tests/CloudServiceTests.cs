/*
 * Drives each cloud-facing sync action through Step<T>, which builds a controller, answers its
 * gateway calls and fills the action's parameters, then calls Process and checks what arrived on
 * the other side. The static constructor starts CloudServicesApp once, on loopback ports chosen at
 * run time, and points the process-wide configuration at it, so all tests share that app and its
 * Files folder. Results are read back over plain HTTP through Get, or, for mail, from the
 * transcript recorded by Receive or the files left after runs against Mailbox. Both socket helpers
 * serve single connections and write CRLF-terminated lines.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Core.Config;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.Stubs.CloudServices;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.DanloenPayPartsAction;
using Qualara.SyncTool.Actions.EmailExportAction;
using Qualara.SyncTool.Actions.FabricCapacityAction;
using Qualara.SyncTool.Actions.MailAttachmentDownloadAction;
using Qualara.SyncTool.Actions.PowerBiExportAction;
using Qualara.SyncTool.Actions.PowerBiPublishAction;
using Qualara.SyncTool.Actions.SharePointExportAction;
using Qualara.SyncTool.Common;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The actions that call cloud services, run through their own code against the stand-in stubs/CloudServices (started
/// here on loopback; Azure AD over https with the ASP.NET Core development certificate, which must be trusted:
/// `dotnet dev-certs https --trust`) and, for e-mail, a loopback SMTP sink and IMAP mailbox.
/// </summary>
public class CloudServiceTests
{
    /// <summary>
    /// Root folder passed to CloudServicesApp as CloudServices:Files; the SharePoint test reads its
    /// uploaded file back from under it, and the Power BI tests write their .pbix files here too.
    /// </summary>
    private static readonly string Files = Directory.CreateTempSubdirectory("cloud-files").FullName;
    /// <summary>
    /// Base URL of the plain-HTTP listener, ending in a slash, so callers append relative routes
    /// such as arm or powerbi/.
    /// </summary>
    private static readonly string Http;

    /// <summary>
    /// Runs once, before any test of the class uses Files or Http, so every test shares one running
    /// app and one set of overridden settings.
    /// </summary>
    static CloudServiceTests()
    {
        // Reading Gateway runs SyncToolHost's static initialization now, so whatever it does
        // happens before the configuration overrides below and not after them.
        _ = SyncToolHost.Gateway;
        // Port 0 lets the operating system pick free ports; the ports actually bound are only
        // known from app.Urls once StartAsync has finished.
        var app = CloudServicesApp.Build(["--urls", "http://127.0.0.1:0;https://127.0.0.1:0", "--CloudServices:Files", Files]);
        // Blocks until both listeners are bound, because a static constructor cannot await.
        app.StartAsync().GetAwaiter().GetResult();
        Http = app.Urls.First(it => it.StartsWith("http:")) + "/";
        // The host becomes localhost because the ASP.NET Core development certificate is issued
        // for localhost, not for the loopback IP, and TLS validation would fail on the IP.
        var https = app.Urls.First(it => it.StartsWith("https:")).Replace("127.0.0.1", "localhost") + "/";
        // The test process's settings, as the shipped app.config names them.
        var settings = (IDictionary<string, string>)KeyValueConfiguration.Instance.Dictionary;
        // Azure AD is reached over https, while ARM, Power BI and Danløn share the plain listener
        // under separate path prefixes.
        settings["AzureAuthorityUrl"] = https;
        settings["AzureArmUrl"] = Http + "arm";
        settings["PowerBiApiUrl"] = Http + "powerbi/";
        settings["DanloenUrl"] = Http + "danloen";
    }

    /// <summary>
    /// Makes the action of type T ready for Process: session fields, gateway answers for
    /// organizational units and event-log writes, Initialize, then selection of the one action of
    /// that type (Single throws if there are none or several). Each of the action's parameters is
    /// added to the active step's settings after taking its value from the tuple of the same name.
    /// </summary>
    private static (ModelController Controller, T Action) Step<T>(params (string Name, string Value)[] values) where T : BaseAction
    {
        var controller = SyncToolHost.ControllerFor(Path.Combine(Files, "unused.csv"));
        controller.Model.ActiveSessionInfo.Token = "test-token";
        controller.Model.ActiveSessionInfo.OrganizationalUnit = "Main";
        var json = controller.Resolve<IJsonService>();
        // Registered before Initialize so calls made during initialization find an answer; the
        // single unit is named Main, like the session's OrganizationalUnit.
        SyncToolHost.Gateway.Reply("getOrganizationalUnits", _ => json.Serialize(Response<IList<OrganizationalUnit>>.Create([new OrganizationalUnit { Id = 1, DisplayName = "Main" }])));
        SyncToolHost.Gateway.Reply("createEventLogRecord", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));
        controller.Initialize();
        var action = controller.Model.Actions.Values.OfType<T>().Single();
        controller.Model.SelectedAction = action;
        foreach (var parameter in action.GetParameters())
        {
            // With no tuple of that name, FirstOrDefault yields a default tuple whose Value is
            // null, so ?? keeps the parameter's own value; Step<SharePointExportAction>() with no
            // arguments therefore leaves every parameter at its default.
            parameter.ParameterValue = values.FirstOrDefault(it => it.Name == parameter.ParameterName).Value ?? parameter.ParameterValue;
            controller.Model.Settings.ActiveStepSettings.Parameters.Add(parameter);
        }
        return (controller, action);
    }

    /// <summary>
    /// Sends a GET to a route on the plain listener and parses the body as JSON; a new HttpClient
    /// is made on every call.
    /// </summary>
    private static JsonNode Get(string path) => JsonNode.Parse(new HttpClient().GetStringAsync(Http + path).GetAwaiter().GetResult())!;

    [Fact]
    public void TheFabricCapacityIsSuspendedThroughAzureResourceManager()
    {
        var (controller, action) = Step<FabricCapacityAction>(("AzureTenantId", "t1"), ("AzureClientId", "demo-client"), ("AzureClientSecret", "demo-secret"),
            ("SubscriptionId", "s1"), ("ResourceGroup", "bi"), ("Operation", "Suspend"), ("CapacityName", "qualara-f2"));

        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        // The capacity is read back from its ARM resource route, and Suspend must have left
        // properties.state at Paused.
        Assert.Equal("Paused", Get("arm/subscriptions/s1/resourceGroups/bi/providers/Microsoft.Fabric/capacities/qualara-f2")["properties"]!["state"]!.ToString());
    }

    [Fact]
    public void AWrongAzureSecretReadsAsAzureAdsRefusal()
    {
        var (_, action) = Step<FabricCapacityAction>(("AzureTenantId", "t1"), ("AzureClientId", "demo-client"), ("AzureClientSecret", "wrong"),
            ("SubscriptionId", "s1"), ("ResourceGroup", "bi"), ("Operation", "Resume"), ("CapacityName", "qualara-f2"));

        // ThrowsAny accepts any exception type, so only the message is checked.
        var refused = Assert.ThrowsAny<Exception>(() => action.Process(CancellationToken.None));

        Assert.Contains("AADSTS7000215: Invalid client secret provided for app 'demo-client'.", refused.Message);
    }

    [Fact]
    public void AReportPageIsExportedToExcelWithItsVisualsHeaders()
    {
        // A .pbix is written as a zip whose report definition holds one page, display name Salg,
        // with one tableEx visual projecting a Region column and a Beløb measure; the sheet checks
        // below use these names.
        var pbix = Path.Combine(Files, "QualaraBI.pbix");
        using (var zip = ZipFile.Open(pbix, ZipArchiveMode.Create))
            foreach (var (entry, json) in new[] { ("page.json", """{"name":"ReportSection1","displayName":"Salg"}"""),
                ("visuals/t/visual.json", """{"name":"t","visual":{"visualType":"tableEx","query":{"queryState":{"Values":{"projections":[{"field":{"Column":{"Expression":{"SourceRef":{"Entity":"Salg"}},"Property":"Region"}},"displayName":"Region"},{"field":{"Measure":{"Expression":{"SourceRef":{"Entity":"Salg"}},"Property":"Beløb"}},"displayName":"Beløb"}]}}}}}""") })
                using (var writer = new StreamWriter(zip.CreateEntry("Report/definition/pages/ReportSection1/" + entry).Open()))
                    writer.Write(json);
        var output = Directory.CreateTempSubdirectory("pbi-export").FullName;
        // ReportPages names the page by its display name rather than its name ReportSection1, and
        // FileName plus the Excel format give Salg.xlsx in the output folder.
        var (controller, action) = Step<PowerBiExportAction>(("PowerBiTenantId", "t1"), ("PowerBiClientId", "demo-client"), ("PowerBiClientSecret", "demo-secret"),
            ("PowerBiWorkspaceName", "Qualara BI"), ("PowerBiDatasetName", "QualaraBI"), ("PowerBiReportName", "QualaraBI"), ("PbixPath", pbix),
            ("ReportPages", "Salg"), ("ExportFormats", "Excel"), ("FileName", "Salg"), ("OutputFolder", output), ("SendMail", "false"));

        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        using var workbook = new ClosedXML.Excel.XLWorkbook(Path.Combine(output, "Salg.xlsx"));
        var sheet = workbook.Worksheets.Single();
        // Compared as one tuple so a failure shows all four values: the sheet takes the page's
        // display name, row 4 holds the table caption and row 5 the headers taken from the
        // projections' display names.
        Assert.Equal(("Salg", "Tabel 1", "Region", "Beløb"), (sheet.Name, sheet.Cell(4, 1).GetString(), sheet.Cell(5, 1).GetString(), sheet.Cell(5, 2).GetString()));
    }

    [Fact]
    public void APbixIsPublishedToANewWorkspaceWithItsParametersAndARefresh()
    {
        // A one-page .pbix whose page display name is checked on the published report at the end.
        var pbix = Path.Combine(Files, "Sales.pbix");
        using (var zip = ZipFile.Open(pbix, ZipArchiveMode.Create))
        using (var page = new StreamWriter(zip.CreateEntry("Report/definition/pages/p1/page.json").Open()))
            page.Write("""{"name":"p1","displayName":"Omsætning"}""");
        // The Server value of the connection string is what the dataset parameter check below
        // looks for.
        var (controller, action) = Step<PowerBiPublishAction>(("PowerBiTenantId", "t1"), ("PowerBiClientId", "demo-client"), ("PowerBiClientSecret", "demo-secret"),
            ("PowerBiWorkspaceName", "Shop BI"), ("PowerBiDatasetName", "Sales"), ("PowerBiReportName", "Sales"), ("PbixPath", pbix), ("ForcePublish", "true"), ("VerifyRowLevelSecurity", "false"),
            ("AzureSqlConnectionString", "Server=tcp:bi.example.net;Database=shop;User ID=bi;Password=pw"), ("RefreshAfterPublish", "true"));

        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        // The new workspace is found by name through an OData $filter; indexing [0] throws if
        // publishing created none.
        var workspace = Get("powerbi/v1.0/myorg/groups?$filter=name eq 'Shop BI'")["value"]![0]!["id"];
        var dataset = Get($"powerbi/v1.0/myorg/groups/{workspace}/datasets")["value"]!.AsArray().Single()!;
        Assert.Equal("Sales", dataset["name"]!.ToString());
        // configuredBy is the client id the action signed in with.
        Assert.Equal("demo-client", dataset["configuredBy"]!.ToString());
        Assert.Contains(dataset["parameters"]!.AsArray(), it => it!["newValue"]!.ToString() == "tcp:bi.example.net");
        // Exactly one refresh is recorded, the one asked for by RefreshAfterPublish.
        Assert.Single(Get($"powerbi/v1.0/myorg/groups/{workspace}/datasets/{dataset["id"]}/refreshes")["value"]!.AsArray());
        Assert.Equal("Omsætning", Get($"powerbi/v1.0/myorg/groups/{workspace}/reports")["value"]![0]!["pages"]![0]!["displayName"]!.ToString());
    }

    [Fact]
    public void AWorklogIsSentToDanloenAsAPayPartOfTheEmployeeWithTheUsersEmail()
    {
        // DryRun is false, since the check reads the pay parts back from the Danløn routes after
        // the run.
        var (controller, action) = Step<DanloenPayPartsAction>(("DanloenClientId", "demo-client"), ("DanloenClientSecret", "demo-secret"),
            ("DanloenPeriodFrom", "2026-12-01"), ("DanloenPeriodTo", "2026-12-13"), ("DanloenDefaultPayPartCode", "T1"), ("DanloenSearchTagType", ""), ("DanloenOnlyApproved", "false"), ("DanloenDryRun", "false"));
        // The definition identifier is the last segment of the credential key saved next, so the
        // two must agree for the saved refresh token to be found under that key.
        controller.Model.Settings.DefinitionIdentifier = "danloen-test";
        // The refresh token of an earlier sign-in, as the action keeps it.
        CredentialManager.Save($"SyncTool.Danloen.Demo.{controller.Model.ActiveSessionInfo.Tenant}.danloen-test", "demo-refresh");
        var json = controller.Resolve<IJsonService>();
        // User 7 is the worklog's UserId; the pay part is checked against the employee asserted
        // below.
        SyncToolHost.Gateway.Reply("getAllUsers", _ => json.Serialize(Response<IList<User>>.Create([new User { Id = 7, DisplayName = "Anna", EMail = "Anna@example.com" }])));
        SyncToolHost.Gateway.Reply("getEventLogRecordPage", _ => json.Serialize(Response<EventLogRecordPageResult>.Create(new EventLogRecordPageResult { Entries = [], OverallEntryCount = 0 })));
        // One worklog of 450 minutes, that is 7.5 hours, which the assertion below expects as 750
        // units.
        SyncToolHost.Gateway.Reply("getTaskWorklogsPage", _ => json.Serialize(Response<TaskWorklogPagedResult>.Create(new TaskWorklogPagedResult
        {
            Entries = [new TaskWorklog { Id = 1, UserId = 7, TimeSpentMinutes = 450, WorklogDate = new DateTimeOffset(2026, 12, 10, 8, 0, 0, TimeSpan.FromHours(1)) }], OverallEntryCount = 1
        })));

        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        using var http = new HttpClient();
        // The check signs in on its own with the same refresh-token grant, then queries the
        // GraphQL route with that bearer token for the pay parts received.
        var token = JsonNode.Parse(http.PostAsync(Http + "danloen/token", new FormUrlEncodedContent(new Dictionary<string, string>
            { ["grant_type"] = "refresh_token", ["refresh_token"] = "demo-refresh", ["client_id"] = "demo-client", ["client_secret"] = "demo-secret" })).Result.Content.ReadAsStringAsync().Result)!["access_token"];
        http.DefaultRequestHeaders.Authorization = new("Bearer", token!.ToString());
        var payParts = JsonNode.Parse(http.PostAsync(Http + "danloen/graphql", new StringContent("""{"query":"query { payParts }"}""", Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result)!;
        var payPart = payParts["data"]!["payParts"]!["payParts"]!.AsArray().Single()!;
        // Employee E1, the default code T1 from the parameters, and 750 units for the 450 minutes.
        Assert.Equal(("E1", "T1", 750), (payPart["employee"]!["id"]!.ToString(), payPart["code"]!.ToString(), payPart["units"]!.GetValue<int>()));
        // The job result reports the count on a line of its own.
        Assert.Contains("\n1 pay parts sent to Danløn.\n", action.JobResult);
    }

    [Fact]
    public void AReversedDanloenPeriodIsReportedAsAnInvalidPeriodEnd()
    {
        var (_, action) = Step<DanloenPayPartsAction>(("DanloenClientId", "demo-client"), ("DanloenClientSecret", "demo-secret"),
            ("DanloenPeriodFrom", "2026-12-13"), ("DanloenPeriodTo", "2026-12-01"));

        // A period end before its start fails the run, and the message names DanloenPeriodTo and
        // its value after a bracketed prefix.
        var error = Assert.ThrowsAny<Exception>(() => action.Process(CancellationToken.None));

        Assert.Contains("] The parameter DanloenPeriodTo has an invalid value: 2026-12-01", error.Message);
    }

    [Fact]
    public void LocalFilesAreUploadedToTheSharePointFolder()
    {
        var local = Directory.CreateTempSubdirectory("sharepoint-local").FullName;
        File.WriteAllText(Path.Combine(local, "stock.csv"), "Item;Qty\n1001;4\n");
        var (controller, action) = Step<SharePointExportAction>();
        // SharePoint settings live in SharePointOptions rather than in action parameters, so they
        // are set after Step; the URL points at the sites/demo route of the local app.
        var options = controller.Model.Settings.ActiveStepSettings.SharePointOptions;
        (options.Url, options.RemotePath, options.LocalFilePath, options.LocalFileMask) = (Http + "sharepoint/sites/demo", "Shared Documents/Stock", local, "*.csv");

        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        // The upload lands under Files at the site path plus RemotePath, holding the same text as
        // the local file.
        Assert.Equal("Item;Qty\n1001;4\n", File.ReadAllText(Path.Combine(Files, "sites/demo/Shared Documents/Stock/stock.csv")));
    }

    [Fact]
    public void AnEmailWithItsAttachmentGoesToTheSmtpServer()
    {
        // Port 0 again; the bound port is read from LocalEndpoint and given to the action as its
        // SMTP port.
        var smtp = new TcpListener(IPAddress.Loopback, 0);
        smtp.Start();
        // The listener already accepts from Start, so the sink task can run before Process
        // connects; received.Result later blocks until the client sends QUIT.
        var received = Task.Run(() => Receive(smtp));
        var local = Directory.CreateTempSubdirectory("mail-local").FullName;
        File.WriteAllText(Path.Combine(local, "report.csv"), "a;b\n");
        var (controller, action) = Step<SendEmailAction>();
        // The mail action reads its SMTP and file settings from the selected step's
        // ExportCustomSqlOptions.
        var mail = controller.Model.Settings.GetSelectedStepSettings().ExportCustomSqlOptions;
        (mail.SmtpServer, mail.Port, mail.FromEmailAddress, mail.ToEmailAddress, mail.Subject, mail.LocalFilePath, mail.LocalFileMask) =
            ("127.0.0.1", ((IPEndPoint)smtp.LocalEndpoint).Port.ToString(), "synctool@example.com", "a@example.com; b@example.com", "Daily report", local, "*.csv");

        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        var message = received.Result;
        // Two RCPT TO lines show the semicolon-separated recipient list was split and the space
        // after the semicolon dropped.
        Assert.Contains("RCPT TO:<a@example.com>", message);
        Assert.Contains("RCPT TO:<b@example.com>", message);
        Assert.Contains("Subject: Daily report", message);
        // The attachment is the file found through LocalFileMask in LocalFilePath.
        Assert.Contains("filename=report.csv", message);
    }

    [Fact]
    public void AMailsAttachmentIsSavedOnceOverTwoRuns()
    {
        var imap = new TcpListener(IPAddress.Loopback, 0);
        imap.Start();
        // The mailbox serves two connections in turn, one per Process call; the task is not
        // awaited, and imap.Stop below ends an accept still waiting.
        _ = Task.Run(() => { Mailbox(imap.AcceptTcpClient()); Mailbox(imap.AcceptTcpClient()); });
        var local = Directory.CreateTempSubdirectory("mail-attachments").FullName;
        var (controller, action) = Step<MailAttachmentDownloadAction>(("Host", "127.0.0.1"), ("Port", ((IPEndPoint)imap.LocalEndpoint).Port.ToString()),
            ("UseSsl", "false"), ("UserName", "shop"), ("Password", "shop-pw"), ("AttachmentPath", local));
        controller.Model.Settings.DefinitionIdentifier = "mail-test";
        controller.Model.Settings.StepSettings.Clear(); // the step run is the active one, which holds the parameters

        action.Process(CancellationToken.None);
        // The second run finds the same UID 1, since Mailbox answers every search with it, and the
        // assertion requires that it does not add a second file.
        action.Process(CancellationToken.None);
        imap.Stop();

        // Single fails if two files were saved; the saved name ends with the attachment's name
        // after a prefix.
        Assert.EndsWith("_invoice-4711.csv", Assert.Single(Directory.GetFiles(local)));
    }

    [Fact]
    public void TheMailDownloadIsListedUnderItsEnglishName()
    {
        var (_, action) = Step<MailAttachmentDownloadAction>();

        Assert.Equal("Mail attachment download", action.LocalizedActionName);
    }

    /// <summary>
    /// An IMAP mailbox for one connection, holding one mail (UID 1) with invoice-4711.csv attached. As IMAP servers do,
    /// it answers a search for "UID n:*" with the newest mail whatever n, so every search finds UID 1.
    /// </summary>
    private static void Mailbox(TcpClient client)
    {
        // Disposing the client at the end closes the socket after BYE.
        using var _ = client;
        var stream = client.GetStream();
        var reader = new StreamReader(stream);
        var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" };
        // The literal sent in the UID FETCH reply announces header.Length octets; that matches the
        // bytes written only because the header is plain ASCII.
        const string header = "Content-Type: text/csv; name=invoice-4711.csv\r\nContent-Disposition: attachment; filename=invoice-4711.csv\r\n\r\n";
        writer.WriteLine("* OK [CAPABILITY IMAP4rev1] ready");
        // Reading stops at end of stream or at LOGOUT, after which only the untagged BYE is sent.
        for (var line = reader.ReadLine(); line != null && !line.Contains("LOGOUT"); line = reader.ReadLine())
        {
            // An IMAP command is a client tag, a space and the command; the tag is echoed in the
            // tagged completion line.
            var (tag, command) = (line[..line.IndexOf(' ')], line[(line.IndexOf(' ') + 1)..]);
            // INBOX is listed as selectable; EXAMINE reports one message and a UIDVALIDITY;
            // BODYSTRUCTURE describes a mixed message whose part 2 is a 4-octet text/csv
            // attachment, so the client fetches section 2.MIME and section 2, the latter sent as a
            // 4-octet literal holding the CSV text.
            if (command.StartsWith("CAPABILITY")) writer.WriteLine("* CAPABILITY IMAP4rev1");
            else if (command.StartsWith("LIST")) writer.WriteLine(command.Contains("INBOX") ? "* LIST () \"/\" INBOX" : "* LIST (\\Noselect) \"/\" \"\"");
            else if (command.StartsWith("EXAMINE")) writer.WriteLine("* 1 EXISTS\r\n* OK [UIDVALIDITY 7] ok");
            else if (command.StartsWith("UID SEARCH")) writer.WriteLine("* SEARCH 1");
            else if (command.Contains("BODYSTRUCTURE"))
                writer.WriteLine("* 1 FETCH (UID 1 INTERNALDATE \"13-Dec-2026 10:00:00 +0000\" ENVELOPE (NIL \"Invoice\" NIL NIL NIL NIL NIL NIL NIL NIL) BODYSTRUCTURE ((\"TEXT\" \"PLAIN\" NIL NIL NIL \"7BIT\" 2 1)(\"TEXT\" \"CSV\" (\"NAME\" \"invoice-4711.csv\") NIL NIL \"7BIT\" 4 1 NIL (\"ATTACHMENT\" (\"FILENAME\" \"invoice-4711.csv\")) NIL NIL) \"MIXED\"))");
            else if (command.StartsWith("UID FETCH")) writer.WriteLine($"* 1 FETCH (UID 1 BODY[2.MIME] {{{header.Length}}}\r\n{header} BODY[2] {{4}}\r\na;b\n)");
            // Every command, handled or not, gets a tagged OK, so the client never waits on an
            // unanswered tag; EXAMINE's adds READ-ONLY.
            writer.WriteLine(tag + (command.StartsWith("EXAMINE") ? " OK [READ-ONLY] done" : " OK done"));
        }
        writer.WriteLine("* BYE");
    }

    /// <summary>A plain SMTP server for one message: it accepts every command and returns the conversation.</summary>
    private static string Receive(TcpListener listener)
    {
        // Accepts exactly one client and stops the listener at the end, so a second connection
        // would be refused.
        using var client = listener.AcceptTcpClient();
        using var stream = client.GetStream();
        var reader = new StreamReader(stream);
        var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" };
        var conversation = new StringBuilder();
        // The SMTP greeting; the client sends nothing until it has read a 220 line.
        writer.WriteLine("220 sink ready");
        for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
        {
            conversation.AppendLine(line);
            // After DATA the message lines are recorded up to the lone dot; line then holds the
            // dot, so the reply written below is 250 ok, the acknowledgement of the whole message.
            if (line.StartsWith("DATA"))
            {
                writer.WriteLine("354 go on");
                for (line = reader.ReadLine(); line != "."; line = reader.ReadLine())
                    conversation.AppendLine(line);
            }
            writer.WriteLine(line.StartsWith("QUIT") ? "221 bye" : line.StartsWith("EHLO") ? "250 sink" : "250 ok");
            if (line.StartsWith("QUIT"))
                break;
        }
        listener.Stop();
        // The transcript holds the commands and message lines but not the terminating dot.
        return conversation.ToString();
    }
}
