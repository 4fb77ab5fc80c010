using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;
using Qualara.PointOfSale.OfflinePos.Mobile.Orders;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.Stubs.Gateway;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Tests;

/// <summary>Sales orders in mobile mode against the gateway stand-in (stubs/Gateway) and its data file.</summary>
public sealed class SalesOrderStandInTests : IAsyncLifetime
{
    private readonly string _folder = Directory.CreateTempSubdirectory("mobile").FullName;
    private WebApplication _gateway = null!;

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:Data", Path.Combine(AppContext.BaseDirectory, "gateway-data.json"),
            "--Gateway:RequestLog", "", "--Gateway:Clients", "", "--Logging:LogLevel:Default", "Warning"]);
        await _gateway.StartAsync();
    }

    [Fact]
    public async Task An_order_made_on_the_phone_and_assigned_to_me_is_kept_as_mine()
    {
        var services = new ServiceCollection()
            .AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
        services.AddMobileDevice(new MobileOptions(_folder));
        services.AddSingleton(Gateway.Session(new SaperaLogin(_gateway.Urls.Single(), "demo", 1, "demo", "token", null, null, null, 1), out _));
        using var app = services.BuildServiceProvider();

        app.GetRequiredService<OrderJournal>().SaveCreate(new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel", AssigneeUserId = 1 }, 1, null);
        await app.GetRequiredService<JournalRunner>().RunAsync();

        Assert.Equal("Cykel", Assert.Single((await app.GetRequiredService<SalesOrderService>().MineAsync(refresh: false)).Orders).Subject);
    }

    public async Task DisposeAsync()
    {
        await _gateway.DisposeAsync();
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, true);
    }
}
