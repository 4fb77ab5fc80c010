// Stand-ins for the point of sale's devices (not on this machine), on loopback only: a Worldline card terminal's REST
// API (WorldlineTerminal's calls, on the program's address) and receipt, kitchen and label printers on raw TCP.
// Settings (--Devices:Name=value): Printers (ports, comma-separated, default 9100; empty for none), Output (the folder
// the printers write to, default "printed" under the program's folder). Terminal discovery is not stood in for.
namespace Qualara.Stubs.Devices;

public static class DevicesApp
{
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        if (builder.Configuration["urls"] is null) builder.WebHost.UseUrls("http://127.0.0.1:8080");
        var settings = builder.Configuration.GetSection("Devices");
        var output = Path.GetFullPath(settings["Output"] ?? "printed", AppContext.BaseDirectory);
        foreach (var port in (settings["Printers"] ?? "9100").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            builder.Services.AddSingleton<IHostedService>(services =>
                new Printer(int.Parse(port), output, services.GetRequiredService<ILogger<Printer>>()));

        var app = builder.Build();
        Terminal.Map(app);
        return app;
    }
}
