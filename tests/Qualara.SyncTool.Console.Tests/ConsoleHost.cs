/*
 * Builds the environment the console program meets, once per test process. Its static constructor
 * starts the in-process gateway and two web API servers on ports the OS picks, writes a config
 * file with their URLs, points the process at that file through APP_CONFIG_FILE, and sends the
 * execution-state and credential stores to files. All of this lives under Folder, which also
 * receives the gateway's request log and the run records the tests read back. Run calls
 * Program.Main in-process, so every test shares this state and runs must not overlap. StartPython
 * runs external servers as child processes.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;
using Qualara.Stubs.WebApis;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync;

namespace Qualara.SyncTool.Console.Tests;

/// <summary>
/// What the console program meets here: the gateway stand-in (stubs/Gateway, in-process, with the data file of the
/// console's examples), the EBikeConnect and e-conomic stand-ins (stubs/WebApis, in-process, with their data files), all named in the KeyValues section of a config file that System.Configuration reads
/// (APP_CONFIG_FILE), and the state and credential stores in a temporary folder.
/// </summary>
public static class ConsoleHost
{
    /// <summary>
    /// Field initializers run before the static constructor body, so Folder and the two web API
    /// apps already exist when the gateway and config are set up.
    /// </summary>
    public static readonly string Folder = Directory.CreateTempSubdirectory("synctool-console").FullName;
    public static readonly WebApplication Gateway;
    /// <summary>
    /// Port 0 lets the OS choose a free port; the bound address is read from Urls after StartAsync.
    /// </summary>
    public static readonly WebApplication EBikeConnectStandIn = EBikeConnectApp.Build(["--EBikeConnect:Url", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning"]);
    public static readonly WebApplication Economic = EconomicApp.Build(["--Economic:Url", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning"]);

    static ConsoleHost()
    {
        // The gateway loads the examples' gateway-data.json and appends each request as a JSON
        // line to gateway.jsonl in Folder, the file the tests filter by operation name. Logging
        // below Warning is suppressed.
        Gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:Data", Path.Combine(AppContext.BaseDirectory, "examples", "gateway-data.json"),
            "--Gateway:RequestLog", Path.Combine(Folder, "gateway.jsonl"), "--Gateway:Clients", "", "--Logging:LogLevel:Default", "Warning"]);
        // Started synchronously because a static constructor cannot await. Urls holds the real
        // port only after start, and the config below needs it.
        Gateway.StartAsync().GetAwaiter().GetResult();
        EBikeConnectStandIn.StartAsync().GetAwaiter().GetResult();
        Economic.StartAsync().GetAwaiter().GetResult();
        var config = Path.Combine(Folder, "console.config");
        // GatewayUrl gets a trailing slash so relative paths append to it; CompareDirectory is set
        // to Folder as well.
        File.WriteAllText(config, $"""
            <configuration>
              <configSections>
                <section name="KeyValues" type="System.Configuration.NameValueSectionHandler" />
              </configSections>
              <KeyValues>
                <add key="GatewayUrl" value="{Gateway.Urls.Single()}/" />
                <add key="CompareDirectory" value="{Folder}" />
                <add key="EBikeConnectOauth2Endpoint" value="{EBikeConnectStandIn.Urls.Single()}/oauth" />
                <add key="EBikeConnectApiEndpoint" value="{EBikeConnectStandIn.Urls.Single()}/api" />
                <add key="EBikeConnectApiVersion" value="v1" />
                <add key="EBikeConnectClientId" value="synctool" />
                <add key="EBikeConnectClientSecret" value="demo-secret" />
                <add key="EBikeConnectRefreshToken" value="demo-refresh-token" />
                <add key="EconomicRestApiBaseUrl" value="{Economic.Urls.Single()}/" />
                <add key="EconomicRestApiAppSecretToken" value="demo-app-secret" />
              </KeyValues>
            </configuration>
            """);
        // Must be set before System.Configuration first reads settings in this process, because it
        // caches what it reads.
        AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", config);
        // Both stores are files shared by every run in the process, so what one run stores, later
        // runs find.
        Registry.Backend = new FileExecutionStateStore(Path.Combine(Folder, "state.json"));
        CredentialManager.Store = new FileCredentialStore(Path.Combine(Folder, "credentials.json"));
    }

    /// <summary>Runs the program with <paramref name="args"/> in <paramref name="folder"/>: its exit code and what it printed.</summary>
    public static (int Code, string Output) Run(string folder, params string[] args)
    {
        // The current directory and the console output are process-wide; finally restores both
        // even if Main throws. Two runs at once would therefore mix their output and folders.
        var output = new StringWriter();
        var (before, outBefore) = (Directory.GetCurrentDirectory(), System.Console.Out);
        Directory.SetCurrentDirectory(folder);
        System.Console.SetOut(output);
        try
        {
            return (Program.Main(args), output.ToString());
        }
        finally
        {
            System.Console.SetOut(outBefore);
            Directory.SetCurrentDirectory(before);
        }
    }

    /// <summary>
    /// Each call creates a new, empty directory with a unique name.
    /// </summary>
    public static string NewFolder() => Directory.CreateTempSubdirectory("synctool-run").FullName;

    public static int FreePort()
    {
        // Binds to port 0 so the OS assigns a free loopback port, then releases it for the server
        // the caller starts next.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Starts a Debian python3 server module or script and waits until it prints
    /// <paramref name="readyLine"/>; disposing the result stops it.</summary>
    public static IDisposable StartPython(string readyLine, params string[] args)
    {
        // Both stdout and stderr are redirected and watched, because a server may log its ready
        // line to either.
        var start = new ProcessStartInfo("/usr/bin/python3") { RedirectStandardOutput = true, RedirectStandardError = true };
        args.ToList().ForEach(start.ArgumentList.Add);
        var process = Process.Start(start)!;
        var ready = new TaskCompletionSource();
        void Watch(object _, DataReceivedEventArgs e)
        {
            // Completes on the first line that contains readyLine; TrySetResult ignores later
            // matches and never throws on them.
            if (e.Data?.Contains(readyLine) == true) ready.TrySetResult();
        }
        process.OutputDataReceived += Watch;
        process.ErrorDataReceived += Watch;
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        // After 20 seconds without the ready line, the process is killed and startup fails with
        // its arguments in the message.
        if (!ready.Task.Wait(TimeSpan.FromSeconds(20)))
        {
            process.Kill();
            throw new InvalidOperationException($"python3 {string.Join(' ', args)} did not start");
        }
        return new Stopper(process);
    }

    private sealed class Stopper(Process process) : IDisposable
    {
        /// <summary>
        /// Kills the process and waits for it to exit, so its port and files are released before
        /// the next test, then frees the Process handle.
        /// </summary>
        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }
}
