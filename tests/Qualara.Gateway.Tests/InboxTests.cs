using System.Net.Http.Json;
using Microsoft.AspNetCore.Builder;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.WebClient;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The inbox's steps (Inbox.cs) on the received mails of the data file the stand-in ships with (1 "Faktura 4711",
/// 2 "Tilbud på kontorartikler", a PDF each), through the Communication and Financial clients.</summary>
public sealed class InboxTests : IAsyncLifetime
{
    private WebApplication _gateway = null!;
    private IAppContainer _clients = null!;
    private HttpClient _http = null!;

    private IIncomingEmailMessageApiServiceAsyncClient Mails => _clients.Resolve<IIncomingEmailMessageApiServiceAsyncClient>();

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", ""]);
        await _gateway.StartAsync();
        _http = new HttpClient { BaseAddress = new Uri(_gateway.Urls.Single()) };
        var builder = new AppContainerBuilder();
        new Qualara.Core.Contract.ModuleInit().RegisterComponents(builder);
        foreach (var assembly in new[] { typeof(IncomingEmailMessage).Assembly, typeof(PurchaseInvoice).Assembly })
            ((IModuleRegistrar)Activator.CreateInstance(assembly.GetType(assembly.GetName().Name + ".ModuleInit", throwOnError: true)!, nonPublic: true)!).RegisterComponents(builder);
        builder.RegisterInstance(new WebClientConfiguration { BaseAddress = _gateway.Urls.Single() });
        builder.RegisterInstance<IKeyValueConfiguration>(new NoKeys());
        _clients = builder.Build();
    }

    public async Task DisposeAsync()
    {
        _http.Dispose();
        await _gateway.DisposeAsync();
    }

    private async Task<IncomingEmailMessage> MailAsync(int id) =>
        (await Mails.GetIncomingEmailMessageAsync(new GetIncomingEmailMessageRequest { Id = id })).UnwrapValue().GetValueOrDefault()!;

    /// <summary>A mail kept as sent (a create keeps what it is sent).</summary>
    private async Task<int> KeepAsync(object mail) =>
        (int)(await (await _http.PostAsJsonAsync("/api/communication/incomingEmailMessage/createManualIncomingMessage", mail)).Content
            .ReadFromJsonAsync<System.Text.Json.Nodes.JsonObject>())!["errorOrValue"]!["value"]!["id"]!;

    [Fact]
    public async Task A_received_mails_pdf_is_read_as_a_pdf()
    {
        var file = await _http.GetByteArrayAsync("/api/media/mediaItem/getMediaItemStream/?id=" + (await MailAsync(1)).PdfAttachments.Single().MediaItemId);

        Assert.StartsWith("%PDF", System.Text.Encoding.Latin1.GetString(file));
    }

    private sealed class NoKeys : IKeyValueConfiguration
    {
        public IReadOnlyDictionary<string, string> Dictionary { get; } = new Dictionary<string, string>();
    }
}
