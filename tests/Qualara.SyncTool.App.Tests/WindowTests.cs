/*
 * Drives the SyncTool main window end to end in a headless Avalonia session. Each test builds a
 * window through AppHost, either signs in at the in-process gateway or works without signing in,
 * queues file paths for the pickers, clicks buttons by their shown text and polls with
 * AppHost.Until until the model or the controls reach the expected state. The helpers build on
 * each other: SignedIn fills the login boxes and waits for the action list, Opened then opens the
 * example definition, and Choose switches the action type before selecting an action. Dialogs are
 * taken as the newest window owned by the main window. The gateway, chat server, stores and picker
 * queue in AppHost are static, so every test shares them.
 */
using System.IO.Compression;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.UI.Avalonia;

namespace Qualara.SyncTool.App.Tests;

/// <summary>The screens of the SyncTool's main window, driven through its controls against the stand-ins.</summary>
public class WindowTests
{
    /// <summary>
    /// xUnit creates one instance per test, so each test gets its own folder; File.Copy in Example
    /// would throw if products.csv were already there.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("synctool-window").FullName;

    /// <summary>
    /// The same Model that AppHost.NewWindow keeps for its timeout messages; the cast throws if the
    /// window has no DataContext.
    /// </summary>
    private static Model ModelOf(MainWindow window) => (Model)window.DataContext!;

    /// <summary>The console's example (the Products import of products.csv) in the test's folder.</summary>
    private string Example()
    {
        var examples = Path.Combine(AppContext.BaseDirectory, "examples");
        // File.Copy without overwrite, so Example can run only once per test.
        File.Copy(Path.Combine(examples, "products.csv"), Path.Combine(_folder, "products.csv"));
        var ssd = Path.Combine(_folder, "products.ssd");
        // The shipped definition names "." as its directory; replacing it with the test folder
        // points the step at the copied products.csv, whatever the working directory is.
        File.WriteAllText(ssd, File.ReadAllText(Path.Combine(examples, "products.ssd"))
            .Replace("<DirectoryName>.</DirectoryName>", $"<DirectoryName>{_folder}</DirectoryName>"));
        return ssd;
    }

    /// <summary>
    /// The same text is typed as user name and password, which fits the "synctool" user AppHost
    /// adds with password "synctool"; the AI panel tests pass that name.
    /// </summary>
    private static async Task<MainWindow> SignedIn(string user = "demo")
    {
        var window = AppHost.NewWindow();
        window.Find<TextBox>("PlatformBox").Text = "local";
        window.Find<TextBox>("TenantBox").Text = "demo";
        window.Find<TextBox>("UserBox").Text = user;
        window.Find<TextBox>("PasswordBox").Text = user;
        window.Click("Sign in");
        var actions = window.Find<ComboBox>("ActionsCombo");
        // The sign-in finishes after the click returns, so the actions combo getting items is what
        // marks it done.
        await AppHost.Until(() => actions.ItemCount > 0, "the actions");
        return window;
    }

    /// <summary>Picks the action in the action combo, as a user does (Import or Advanced first).</summary>
    private static async Task Choose(MainWindow window, string actionName)
    {
        var kinds = window.Find<ComboBox>("ActionTypeCombo");
        var actions = window.Find<ComboBox>("ActionsCombo");
        if (window.FilteredActions.All(a => a.ActionName != actionName))
        {
            // 1 - SelectedIndex turns 0 into 1 and 1 into 0, so this works with a two-entry type
            // combo; it flips only when the wanted action is missing from the filtered list.
            kinds.SelectedIndex = 1 - kinds.SelectedIndex;
        }
        actions.IsDropDownOpen = true;
        // Single throws if the action is still missing after the flip, or appears twice.
        actions.SelectedItem = window.FilteredActions.Single(a => a.ActionName == actionName);
        actions.IsDropDownOpen = false;
        // The combo's selection reaches the model asynchronously, so the wait is on the model's
        // SelectedAction.
        await AppHost.Until(() => ModelOf(window).SelectedAction?.ActionName == actionName, "the action");
    }

    private async Task<MainWindow> Opened()
    {
        var window = await SignedIn();
        // The path must be queued before the click, because the picker dequeues it when the open
        // dialog is requested.
        AppHost.PickedPaths.Enqueue(Example());
        window.Click("Open…");
        // Loading completes after the click, so the wait is on the model's active step taking the
        // name Products.
        await AppHost.Until(() => ModelOf(window).Settings.ActiveStepSettings?.ActionName == "Products", "the definition");
        return window;
    }

    [AvaloniaFact]
    public async Task Login_signs_in_at_the_gateway_and_lists_the_actions()
    {
        var window = await SignedIn();

        Assert.Contains(window.Find<ComboBox>("ActionsCombo").Items, a => ((BaseAction)a!).ActionName == "Products");
        // A non-empty token shows the gateway actually issued a session, not only that the combo
        // filled.
        Assert.False(string.IsNullOrEmpty(ModelOf(window).ActiveSessionInfo.Token));
    }

    [AvaloniaFact]
    public async Task A_definition_opens_into_the_step_editor_and_saves()
    {
        var window = await Opened();

        var mappings = window.Find<DataGrid>("MappingGrid").ItemsSource!.Cast<DestinationSourceMapping>().ToList();
        // Only mappings that have a source column are compared, and in the grid's order, so all
        // four names must appear in this sequence.
        Assert.Equal(["Item no", "Category", "Name", "Price"], mappings.Where(m => !string.IsNullOrEmpty(m.SourceColumn)).Select(m => m.SourceColumn));
        Assert.Single(window.Find<ListBox>("StepsList").Items);

        var saved = Path.Combine(_folder, "saved.ssd");
        // The target is queued before Save… so the save picker answers with it.
        AppHost.PickedPaths.Enqueue(saved);
        window.Click("Save…");
        await AppHost.Answer(window, "No"); // without the sign-in
        // The file appears only after the question is answered, so its existence is polled rather
        // than asserted.
        await AppHost.Until(() => File.Exists(saved), "the saved file");
        Assert.Contains("<SourceColumn>Item no</SourceColumn>", File.ReadAllText(saved));
    }

    [AvaloniaFact]
    public async Task A_step_is_added_set_to_an_action_and_fed_a_file()
    {
        var window = await SignedIn();
        var model = ModelOf(window);
        // Two semicolon-separated columns with one data row, so the preview below must hold
        // exactly one row, with Item no B-1.
        File.WriteAllText(Path.Combine(_folder, "bikes.csv"), "Item no;Name\nB-1;Road bike\n");

        // A new window already has a step; Add makes a second one, which the count of 2 checks.
        window.Click("Add");
        await Choose(window, "Products");
        AppHost.PickedPaths.Enqueue(Path.Combine(_folder, "bikes.csv"));
        window.Click("Load file…");
        // Waiting on Name and then asserting Item no checks that both header fields were split
        // from the first line.
        await AppHost.Until(() => model.SourceColumnSource.Any(c => c.ColumnName == "Name"), "the source columns");
        window.Click("Show data");
        await AppHost.Until(() => window.Find<DataGrid>("PreviewGrid").IsVisible, "the preview");

        Assert.Equal(2, model.Settings.StepSettings.Count);
        Assert.Contains(model.SourceColumnSource, c => c.ColumnName == "Item no");
        Assert.Equal("B-1", window.Find<DataGrid>("PreviewGrid").ItemsSource!.Cast<System.Data.DataRowView>().Single()["Item no"]);
    }

    [AvaloniaFact]
    public async Task Compare_shows_the_new_products_and_update_creates_them()
    {
        var window = await Opened();
        // Loading the input file, as a user sets up the step, makes the step build its query (the example has none).
        AppHost.PickedPaths.Enqueue(Path.Combine(_folder, "products.csv"));
        window.Click("Load file…");
        // The wait requires the query flag and also a hidden busy bar, so Compare can't start
        // while the load is still running.
        await AppHost.Until(() => ModelOf(window).Settings.ActiveStepSettings.AutoUpdateQuery && !window.Find<Control>("BusyBar").IsVisible, "the loaded file");
        // Compare, Update and the result grid are on the Execute tab, which is selected first, as
        // a user would.
        window.Find<TabControl>("MainTabs").SelectedItem = window.Find<TabItem>("ExecuteTab");
        var results = window.Find<DataGrid>("ResultGrid");

        window.Click("Compare");
        // The grid, not the model, is read, so the wait checks what is shown: exactly two rows
        // with Status New.
        await AppHost.Until(() => results.ItemsSource?.Cast<ResultRow>().Count(row => row["Status"] as string == "New") == 2, "the compare result");

        window.Click("Update");
        // Update asks for confirmation; only after Yes do the requests reach the gateway.
        await AppHost.Answer(window, "Yes");
        // The request log path is set in AppHost; counting lines that name /createProduct shows
        // each new product reached the gateway.
        await AppHost.Until(() => File.ReadAllLines(Path.Combine(AppHost.Folder, "gateway.jsonl")).Count(l => l.Contains("/createProduct")) == 2, "the created products");
    }

    [AvaloniaFact]
    public async Task The_log_lists_an_error_and_shows_it_whole()
    {
        var window = await SignedIn();
        var broken = Path.Combine(_folder, "broken.ssd");
        // Text that isn't XML, so opening it fails with the XML reader's root-level message
        // checked at the end.
        File.WriteAllText(broken, "not a definition");

        AppHost.PickedPaths.Enqueue(broken);
        window.Click("Open…");
        // The failure is also shown in a dialog, which is closed with OK before the error list is
        // read.
        await AppHost.Answer(window, "OK");
        await AppHost.Until(() => window.Find<ListBox>("ErrorsList").ItemCount > 0, "the error");

        var logTabs = window.Find<TabControl>("LogTabs");
        // RunJobs lets the tab switch finish, so the list's item templates, and their buttons,
        // exist in the visual tree.
        logTabs.SelectedIndex = 1;
        Dispatcher.UIThread.RunJobs();
        // The ⋯ button comes from an item template, so it is found among visual descendants, and
        // only a visible one is clicked.
        var more = window.Find<ListBox>("ErrorsList").GetVisualDescendants().OfType<Button>().First(b => b.Content as string == "⋯" && b.IsVisible);
        more.RaiseEvent(new Avalonia.Interactivity.RoutedEventArgs(Button.ClickEvent));
        // Answer returns the dialog it closed, so its type and full text can be checked
        // afterwards.
        var dialog = await AppHost.Answer(window, "Close");
        Assert.IsType<LogEntryDialog>(dialog);
        Assert.Contains("The data at the root level is invalid", ((LogEntryDialog)dialog).Text);
    }

    [AvaloniaFact]
    public async Task A_saved_definition_is_scheduled_and_unscheduled()
    {
        var window = await Opened();
        var model = ModelOf(window);
        // Scheduling becomes available after the definition loads, so the test waits for it before
        // typing.
        await AppHost.Until(() => model.AllowSchedule, "the scheduler");

        // Minute 0, hour 5, every day; the English description in the label confirms that the
        // expression was parsed.
        window.Find<TextBox>("CronTextBox").Text = "0 5 * * *";
        window.Find<TextBox>("ScheduleIdentifierTextBox").Text = "nightly";
        await AppHost.Until(() => window.Find<TextBlock>("CronDescriptionLabel").Text == "At 05:00, every day", "the cron description");
        window.Click("Add job");
        var grid = window.Find<DataGrid>("ScheduledJobsGrid");
        // The expected id joins example-products with the identifier typed, nightly, with an
        // underscore.
        await AppHost.Until(() => model.ScheduledJobs.Any(j => j.JobId == "example-products_nightly"), "the job");
        // The program started again (a new window, signed in, with its scheduler over the same data folder) lists the job.
        var restarted = await SignedIn();
        await AppHost.Until(() => ModelOf(restarted).ScheduledJobs.Any(j => j.JobId == "example-products_nightly"), "the job after a restart");
        // The second window is closed so that only the first window's grid drives the deletion.
        restarted.Close();

        // Delete job acts on the selected row, so the job object from the model is selected in the
        // grid first.
        grid.SelectedItem = model.ScheduledJobs.Single(j => j.JobId == "example-products_nightly");
        window.Click("Delete job");
        await AppHost.Until(() => model.ScheduledJobs.All(j => j.JobId != "example-products_nightly"), "the job removed");
    }

    [AvaloniaFact]
    public async Task The_connection_value_set_and_fixed_width_dialogs_set_up_the_step()
    {
        // No sign-in: these dialogs only change the local definition.
        var window = AppHost.NewWindow();
        var model = ModelOf(window);

        window.Click("SQL connection…");
        // DialogOf returns the newest owned window; the cast fails if some other dialog opened.
        var sql = (SqlConnectionDialog)await DialogOf(window);
        sql.Find<TextBox>("ServerTextBox").Text = "127.0.0.1,1";
        sql.Find<TextBox>("UserTextBox").Text = "sync";
        sql.Find<TextBox>("PasswordTextBox").Text = "secret";
        sql.Click("OK");
        await AppHost.Until(() => model.Settings.ActiveStepSettings.SqlMode, "SQL mode");
        // The dialog's server and password fields must end up under their keys in the step's
        // connection string.
        Assert.Contains("Server=127.0.0.1,1", model.Settings.ActiveStepSettings.ConnectionString);
        Assert.Contains("PWD=secret", model.Settings.ActiveStepSettings.ConnectionString);

        window.Click("Add value set");
        var input = (InputDialog)await DialogOf(window);
        // The dialog's Text is set directly instead of typing into its box.
        input.Text = "Shop A";
        input.Click("OK");
        await AppHost.Until(() => model.Settings.ParameterValueSets.Any(v => v.ValueSetName == "Shop A"), "the value set");

        File.WriteAllText(Path.Combine(_folder, "fixed.txt"), "A-1 Road bike  \nB-2 City bike  \n");
        // The directory and file are set on the model so the fixed-width dialog has a file to
        // read.
        model.Settings.ActiveStepSettings.DirectoryName = _folder;
        model.Settings.ActiveStepSettings.FileName = "fixed.txt";
        window.Click("Fixed width fields…");
        var fixedWidth = (FixedWidthDialog)await DialogOf(window);
        fixedWidth.Fields.Add(new FixedWidthField { Name = "Item no", Start = 1, End = 3 });
        fixedWidth.Click("Save");
        // Save writes the dialog's fields back to the step, so one field there shows the round
        // trip.
        await AppHost.Until(() => model.Settings.ActiveStepSettings.FixedWidthFields.Count == 1, "the fields");
    }

    [AvaloniaFact]
    public async Task An_unchecked_trust_certificate_stays_unchecked_when_the_connection_opens_again()
    {
        var window = AppHost.NewWindow();

        window.Click("SQL connection…");
        var sql = (SqlConnectionDialog)await DialogOf(window);
        sql.Find<TextBox>("ServerTextBox").Text = "127.0.0.1,1";
        sql.Find<CheckBox>("TrustCertCheck").IsChecked = false;
        sql.Click("OK");
        // The wait also requires that no window is still owned, so the first dialog has closed
        // before it is reopened and DialogOf can't return it.
        await AppHost.Until(() => ModelOf(window).Settings.ActiveStepSettings.SqlMode && window.OwnedWindows.Count == 0, "SQL mode");

        window.Click("SQL connection…");
        var again = (SqlConnectionDialog)await DialogOf(window);
        // IsChecked must read false, not true or null, after the round trip through the step's
        // settings.
        Assert.False(again.Find<CheckBox>("TrustCertCheck").IsChecked);
        again.Click("Cancel");
    }

    [AvaloniaFact]
    public async Task A_regex_replace_parameter_is_edited_in_its_dialog()
    {
        var window = await SignedIn();
        await Choose(window, "Digital inbox import");
        // Advanced mode shows the advanced parameters too; the local helper searches the advanced
        // and basic lists.
        window.Find<CheckBox>("AdvancedCheck").IsChecked = true;
        window.Find<TabControl>("StepDetailTabs").SelectedItem = window.Find<TabItem>("StepParametersTab");
        ParameterInfo? Parameter() => window.ActiveStepAdvancedParameters.Concat(window.ActiveStepBasicParameters).SingleOrDefault(p => p.ParameterName == "RegExReplace");
        await AppHost.Until(() => Parameter() != null, "the parameter");
        var parameter = Parameter()!;
        // DataGrid virtualizes its rows, so the parameter's row is scrolled into view before its
        // Edit button can exist.
        window.GetVisualDescendants().OfType<DataGrid>().Single(g => g.ItemsSource == window.ActiveStepAdvancedParameters).ScrollIntoView(parameter, null);
        // The button is matched by its DataContext, so the Edit… of the RegExReplace row is
        // clicked and not another row's.
        Button? Edit() => window.GetVisualDescendants().OfType<Button>().FirstOrDefault(b => b.Content as string == "Edit…" && b.DataContext == parameter);
        await AppHost.Until(() => Edit() != null, "the edit button");

        Edit()!.RaiseEvent(new Avalonia.Interactivity.RoutedEventArgs(Button.ClickEvent));
        var editor = (RegExReplaceEditorDialog)await DialogOf(window);
        editor.Click("Add rule");
        // Add rule creates the first rule, which is then given a pattern matching leading zeros.
        editor.Rules[0].RegExPattern = "^0+";
        editor.Click("OK");

        // OK writes the rules into the parameter's AdditionalData, so finding the pattern text
        // there confirms the edit.
        await AppHost.Until(() => parameter.AdditionalData?.Contains("^0+") == true, "the rule");
    }

    [AvaloniaFact]
    public async Task An_excel_file_with_two_sheets_asks_which_one()
    {
        var window = await SignedIn();
        var model = ModelOf(window);
        await Choose(window, "Products");
        var workbook = Path.Combine(_folder, "bikes.xlsx");
        // Two sheets make the program ask which one to load; the wanted data is in the second
        // sheet, Bikes, so picking it yields B-7 and not X-1.
        WriteWorkbook(workbook, ("Old", "Item no", "X-1"), ("Bikes", "Item no", "B-7"));

        AppHost.PickedPaths.Enqueue(workbook);
        window.Click("Load file…");
        var sheets = (ExcelSheetDialog)await DialogOf(window);
        sheets.Find<ListBox>("SheetList").SelectedItem = "Bikes";
        sheets.Click("OK");
        await AppHost.Until(() => model.SourceColumnSource.Any(c => c.ColumnName == "Item no"), "the source columns");
        window.Click("Show data");
        await AppHost.Until(() => window.Find<DataGrid>("PreviewGrid").IsVisible, "the preview");
        Assert.Equal("B-7", window.Find<DataGrid>("PreviewGrid").ItemsSource!.Cast<System.Data.DataRowView>().Single()["Item no"]);
    }

    [AvaloniaFact]
    public async Task The_ai_panel_asks_the_chat_api_and_shows_its_reply()
    {
        // Each event is written as an "event:" line, then a "data:" line with its JSON, then a
        // blank line, as in a server-sent event stream; the text delta carries the reply the
        // transcript must show.
        AppHost.ChatReply = _ => (200, string.Concat(new object[]
        {
            new { type = "message_start", message = new { content = Array.Empty<object>(), usage = new { input_tokens = 10 } } },
            new { type = "content_block_start", index = 0, content_block = new { type = "text", text = "" } },
            new { type = "content_block_delta", index = 0, delta = new { type = "text_delta", text = "Choose the products file." } },
            new { type = "message_delta", delta = new { stop_reason = "end_turn" }, usage = new { output_tokens = 5 } },
        }.Select(e => "event: x\ndata: " + System.Text.Json.JsonSerializer.Serialize(e) + "\n\n")));
        // The synctool user is needed here because the panel is shown for administrators.
        var window = await SignedIn("synctool");
        var panel = window.Find<AiAssistantPanel>("AiPanel");
        // Selecting the panel's parent in MainTabs brings the panel's tab forward.
        window.Find<TabControl>("MainTabs").SelectedItem = panel.Parent;

        panel.Find<TextBox>("InputBox").Text = "Which file do I import?";
        panel.Click("Send");

        await AppHost.Until(() => panel.Find<StackPanel>("Transcript").GetLogicalDescendants().OfType<SelectableTextBlock>()
            .Any(t => t.Text == "Choose the products file."), "the reply");
        // The loopback server records each request, so the last one must carry the question and
        // the key from the config file.
        Assert.Contains("Which file do I import?", AppHost.Chat.Requests.Last().Body);
        Assert.Equal("test-key", AppHost.Chat.Requests.Last().Headers["x-api-key"]);
    }

    [AvaloniaFact]
    public async Task The_ai_panel_asks_before_a_real_run_into_the_signed_in_platform()
    {
        // A definition is opened first so that a step exists to run.
        var window = await Opened();
        // The reply function answers a request with a run_step tool_use on this file until a
        // request body carries a tool_result, then with plain text.
        var csv = Path.Combine(_folder, "products.csv");
        // The model asks for a real run of the step, then answers the tool's result.
        AppHost.ChatReply = r => (200, "event: x\ndata: " + System.Text.Json.JsonSerializer.Serialize(r.Body.Contains("\"tool_result\"")
            ? new { type = "content_block_start", index = 0, content_block = (object)new { type = "text", text = "Not run." } }
            : new { type = "content_block_start", index = 0, content_block = (object)new { type = "tool_use", id = "t1", name = "run_step", input = new { filePath = csv } } }) + "\n\n");
        var panel = window.Find<AiAssistantPanel>("AiPanel");
        window.Find<TabControl>("MainTabs").SelectedItem = panel.Parent;

        panel.Find<TextBox>("InputBox").Text = "Import the products.";
        panel.Click("Send");

        // No declines the run; the question's first TextBlock names the signed-in platform, local.
        // The tool result then goes back to the chat API, whose text reply, Not run., must appear.
        var dialog = await AppHost.Answer(window, "No");
        Assert.Contains("import into 'local'", dialog.GetLogicalDescendants().OfType<TextBlock>().First().Text);
        await AppHost.Until(() => panel.Find<StackPanel>("Transcript").GetLogicalDescendants().OfType<SelectableTextBlock>()
            .Any(t => t.Text == "Not run."), "the reply");
    }

    [AvaloniaFact]
    public async Task Danish_relabels_the_window_and_is_kept()
    {
        var window = AppHost.NewWindow();

        // Index 0 of the language combo is Danish, as the Log ind label and the da-DK setting
        // checked below show.
        window.Find<ComboBox>("LanguageCombo").SelectedIndex = 0;
        // Running the queued jobs applies the relabeling before the buttons are read.
        Dispatcher.UIThread.RunJobs();

        Assert.Contains(window.GetLogicalDescendants().OfType<Button>(), b => b.Content as string == "Log ind");
        // The setting is kept in ui-settings.json under QualaraSyncTool in the data folder AppHost
        // sets as XDG_DATA_HOME.
        Assert.Contains("da-DK", File.ReadAllText(Path.Combine(AppHost.Folder, "QualaraSyncTool", "ui-settings.json")));
    }

    private static async Task<Window> DialogOf(Window owner)
    {
        // Any owned window counts and the newest is returned; callers cast it to the dialog they
        // expect.
        await AppHost.Until(() => owner.OwnedWindows.Count > 0, "a dialog");
        return owner.OwnedWindows.Last();
    }

    /// <summary>A workbook with one sheet per (name, header, value).</summary>
    private static void WriteWorkbook(string path, params (string Sheet, string Header, string Value)[] sheets)
    {
        // An .xlsx is a zip of XML parts: content types, the package's link to the workbook, the
        // workbook listing its sheets, the workbook's links to each sheet part, and the sheets.
        using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
        void Put(string name, string xml)
        {
            using var writer = new StreamWriter(zip.CreateEntry(name).Open());
            writer.Write(xml);
        }
        const string Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        const string Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        Put("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
            + string.Concat(sheets.Select((_, i) => $"<Override PartName=\"/xl/worksheets/sheet{i + 1}.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>")) + "</Types>");
        Put("_rels/.rels", $"<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"r1\" Type=\"{Rel}/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
        // Sheet i gets its tuple's name and relationship id r{i+1}, which workbook.xml.rels maps
        // to worksheets/sheet{i+1}.xml; the second tuple, Bikes, is r2 and sheet2.xml.
        Put("xl/workbook.xml", $"<workbook xmlns=\"{Main}\" xmlns:r=\"{Rel}\"><sheets>" + string.Concat(sheets.Select((s, i) => $"<sheet name=\"{s.Sheet}\" sheetId=\"{i + 1}\" r:id=\"r{i + 1}\"/>")) + "</sheets></workbook>");
        Put("xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
            + string.Concat(sheets.Select((_, i) => $"<Relationship Id=\"r{i + 1}\" Type=\"{Rel}/worksheet\" Target=\"worksheets/sheet{i + 1}.xml\"/>")) + "</Relationships>");
        for (var i = 0; i < sheets.Length; i++)
        {
            // Each sheet holds the header in A1 and the value in A2 as inline strings, so no
            // shared string table is written.
            Put($"xl/worksheets/sheet{i + 1}.xml", $"<worksheet xmlns=\"{Main}\"><sheetData><row r=\"1\"><c r=\"A1\" t=\"inlineStr\"><is><t>{sheets[i].Header}</t></is></c></row>"
                + $"<row r=\"2\"><c r=\"A2\" t=\"inlineStr\"><is><t>{sheets[i].Value}</t></is></c></row></sheetData></worksheet>");
        }
    }
}
