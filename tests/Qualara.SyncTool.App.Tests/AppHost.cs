using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Platform;
using Avalonia.Headless;
using Avalonia.LogicalTree;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.UI.Avalonia;
using Qualara.Tests.Loopback;

[assembly: Avalonia.Headless.AvaloniaTestApplication(typeof(Qualara.SyncTool.App.Tests.AppHost))]
[assembly: Avalonia.Headless.AvaloniaTestIsolation(Avalonia.Headless.AvaloniaTestIsolationLevel.PerAssembly)]

namespace Qualara.SyncTool.App.Tests;

/// <summary>
/// What the desktop program meets here: the program's own App without a display (Avalonia.Headless), the gateway
/// stand-in (stubs/Gateway, in-process, with the data of the console's example and an administrator), a loopback
/// stand-in of the AI chat API (Anthropic Messages, answering in its event stream), named in a config file that System.Configuration reads (APP_CONFIG_FILE), the state, credential and UI
/// settings stores in a temporary folder, and file pickers that answer with the paths a test queues.
/// </summary>
public static class AppHost
{
    public static readonly string Folder = Directory.CreateTempSubdirectory("synctool-app").FullName;
    public static readonly WebApplication Gateway;
    public static readonly Queue<string?> PickedPaths = new();
    private static Model? _model;
    public static Func<LoopbackServer.Received, (int Status, string Body)> ChatReply = _ => (500, "{}");
    public static readonly LoopbackServer Chat = new(r => ChatReply(r));

    static AppHost()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
        // The example's data and an administrator (by name), who gets the AI panel.
        var data = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "examples", "gateway-data.json")))!;
        data["kept"]!["security/user"]!.AsArray().Add(new System.Text.Json.Nodes.JsonObject
            { ["id"] = 2, ["name"] = "synctool", ["password"] = "synctool", ["organizationalUnitId"] = 1 });
        File.WriteAllText(Path.Combine(Folder, "gateway-data.json"), data.ToJsonString());
        Gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:Data", Path.Combine(Folder, "gateway-data.json"),
            "--Gateway:RequestLog", Path.Combine(Folder, "gateway.jsonl"), "--Gateway:Clients", "", "--Logging:LogLevel:Default", "Warning"]);
        Gateway.StartAsync().GetAwaiter().GetResult();
        var config = Path.Combine(Folder, "app.config");
        File.WriteAllText(config, $"""
            <configuration>
              <configSections>
                <section name="KeyValues" type="System.Configuration.NameValueSectionHandler" />
              </configSections>
              <KeyValues>
                <add key="GatewayUrl" value="{Gateway.Urls.Single()}/" />
                <add key="CompareDirectory" value="{Folder}" />
                <add key="AnthropicApiKey" value="test-key" />
                <add key="AnthropicBaseUrl" value="{Chat.BaseUrl}" />
              </KeyValues>
            </configuration>
            """);
        AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", config);
        Registry.Backend = new FileExecutionStateStore(Path.Combine(Folder, "state.json"));
        CredentialManager.Store = new FileCredentialStore(Path.Combine(Folder, "credentials.json"));
    }

    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<Qualara.SyncTool.UI.Avalonia.App>()
        .UseHeadless(new AvaloniaHeadlessPlatformOptions())
        .With<IStorageProviderFactory>(new Pickers());

    /// <summary>A shown main window, in English.</summary>
    public static MainWindow NewWindow()
    {
        Localizer.Instance.SetCulture(System.Globalization.CultureInfo.GetCultureInfo("en-US"));
        var window = new MainWindow();
        _model = (Model)window.DataContext!;
        window.Show();
        Dispatcher.UIThread.RunJobs();
        return window;
    }

    public static T Find<T>(this Control root, string name) where T : Control => root.FindControl<T>(name) ?? throw new InvalidOperationException(name);

    /// <summary>Clicks the button (or menu item) that shows <paramref name="text"/>.</summary>
    public static void Click(this Control root, string text)
    {
        var control = root.GetLogicalDescendants().OfType<Button>().FirstOrDefault(b => b.Content as string == text)
                      ?? throw new InvalidOperationException("No button " + text);
        control.RaiseEvent(new Avalonia.Interactivity.RoutedEventArgs(Button.ClickEvent));
    }

    /// <summary>Waits for a dialog of <paramref name="owner"/> that shows <paramref name="button"/>, and clicks it.</summary>
    public static async Task<Window> Answer(Window owner, string button)
    {
        Window? Dialog() => owner.OwnedWindows.LastOrDefault(w => w.GetLogicalDescendants().OfType<Button>().Any(b => b.Content as string == button));
        await Until(() => Dialog() != null, "a dialog with " + button);
        var dialog = Dialog()!;
        dialog.Click(button);
        return dialog;
    }

    /// <summary>Runs the UI until <paramref name="done"/> holds (at most 30 s).</summary>
    public static async Task Until(Func<bool> done, string what)
    {
        var end = DateTime.Now.AddSeconds(30);
        while (!done())
        {
            if (DateTime.Now > end) throw new TimeoutException($"{what}; errors: {string.Join(" | ", _model?.Errors ?? [])}");
            await Task.Delay(50);
            AvaloniaHeadlessPlatform.ForceRenderTimerTick();
            Dispatcher.UIThread.RunJobs();
        }
    }

    private sealed class Pickers : IStorageProviderFactory
    {
        public IStorageProvider CreateProvider(TopLevel topLevel) => Stand<IStorageProvider>(new Dictionary<string, Func<object?>>
        {
            ["OpenFilePickerAsync"] = () => Task.FromResult<IReadOnlyList<IStorageFile>>(Next() is { } file ? [file] : []),
            ["SaveFilePickerAsync"] = () => Task.FromResult(Next()),
            ["get_CanOpen"] = () => true,
            ["get_CanSave"] = () => true,
        });

        private static IStorageFile? Next() => PickedPaths.Dequeue() is { } path
            ? Stand<IStorageFile>(new Dictionary<string, Func<object?>> { ["get_Path"] = () => new Uri(path), ["get_Name"] = () => Path.GetFileName(path) })
            : null;
    }

    /// <summary>Avalonia's storage interfaces can't be implemented in C#: a runtime proxy answers the members named.</summary>
    private static T Stand<T>(Dictionary<string, Func<object?>> members) where T : class
    {
        var proxy = System.Reflection.DispatchProxy.Create<T, Members>();
        ((Members)(object)proxy).Answers = members;
        return proxy;
    }

    public class Members : System.Reflection.DispatchProxy
    {
        internal Dictionary<string, Func<object?>> Answers = new();

        protected override object? Invoke(System.Reflection.MethodInfo? method, object?[]? args)
            => Answers.TryGetValue(method!.Name, out var answer) ? answer() : throw new NotSupportedException(method.Name);
    }
}
