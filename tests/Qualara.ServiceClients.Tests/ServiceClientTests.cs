/*
 * Tests the generated web service clients against a real container. Every module's registrations
 * must resolve. Commands must reach the loopback Gateway with the expected method, URL and body.
 * The shared JSON service must round-trip enums, nullable optionals and dependent command
 * sequences. Containers come from Clients.Build, and tests that send no request point it at port 1
 * on the loopback address.
 */
using Newtonsoft.Json.Linq;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Ai.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Batching.CommandSequences;
using Qualara.Core.Contract.Json;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.WebClient;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.PointOfSale.Web.ServiceClients;
using Qualara.WebShop.Web.ServiceClients;

namespace Qualara.ServiceClients.Tests;

public class ServiceClientTests
{
    /// <summary>
    /// Forwarded so MemberData can find the list on this class; each assembly name becomes one test
    /// case.
    /// </summary>
    public static IEnumerable<object[]> Modules() => Clients.Modules();

    [Theory]
    [MemberData(nameof(Modules))]
    public void Every_interface_a_module_registers_resolves_to_its_client(string module)
    {
        // Only the module under test is added, on top of the contract module that Build always
        // registers.
        var (container, registered) = Clients.Build("http://127.0.0.1:1/", Clients.ModuleInit(module));

        // An empty list would let the loops below pass without checking anything.
        Assert.NotEmpty(registered);
        // Assert.IsType needs the exact registered implementation type, not a subclass.
        foreach (var (from, to) in registered)
            Assert.IsType(to, container.Resolve(from));
        // Each client is registered under the service type it serves, and every contract both plain and as IWebClient<>.
        foreach (var (from, to) in registered)
        {
            // Unwraps IWebClient<X> to X, so a pair registered under the wrapper is also checked
            // against its plain contract.
            var contract = from.IsGenericType && from.GetGenericTypeDefinition() == typeof(IWebClient<>) ? from.GetGenericArguments()[0] : from;
            Assert.Contains((contract, to), registered);
            Assert.Contains((typeof(IWebClient<>).MakeGenericType(contract), to), registered);
            // The client's base class takes its service type as the first generic argument, and
            // that type must be registered for the client too.
            Assert.Contains((to.BaseType!.GetGenericArguments()[0], to), registered);
        }
    }

    [Fact]
    public async Task A_command_goes_to_its_route_and_the_result_comes_back()
    {
        // The client unwraps the errorOrValue.value envelope, so UnwrapValue below yields
        // improvedText.
        using var gateway = new Gateway("""{"errorOrValue":{"value":{"improvedText":"Better text."}}}""");
        var (container, _) = Clients.Build(gateway.Url, Clients.ModuleInit("Qualara.Ai.Web.ServiceClients"));

        var response = await container.Resolve<IImproveTextApiServiceAsyncClient>()
            .ImproveTextAsync(new ImproveTextCommand { Text = "better text", Kind = TextImproveKind.PlainText });

        Assert.Equal("Better text.", response.UnwrapValue().ImprovedText);
        var got = await gateway.Served;
        // The command goes as a POST to its route with no query string.
        Assert.Equal(("POST", "/api/ai/improveText/improveText"), (got.Method, got.Url));
        var body = JObject.Parse(got.Body);
        Assert.Equal("better text", (string?)body["text"]);
        // The body uses camel-case names, and the enum travels as its number, not its name.
        Assert.Equal((int)TextImproveKind.PlainText, (int)body["kind"]!);
    }

    [Fact]
    public async Task A_media_item_downloads_with_a_get()
    {
        using var gateway = new Gateway("PDF-BYTES", "application/pdf",
            response => response.AddHeader("Content-Disposition", "inline; filename=bill.pdf"));
        var (container, _) = Clients.Build(gateway.Url, Clients.ModuleInit("Qualara.Media.Web.ServiceClients"));

        using var file = (await container.Resolve<IMediaItemApiServiceAsyncClient>()
            .GetMediaItemStreamAsync(new GetMediaItemStreamRequest { Id = 9 })).UnwrapValue();

        Assert.Equal("PDF-BYTES", await new StreamReader(file.Stream).ReadToEndAsync());
        var got = await gateway.Served;
        // On this GET, the request's Id goes into the query string rather than a JSON body.
        Assert.Equal(("GET", "/api/media/mediaItem/getMediaItemStream/?id=9"), (got.Method, got.Url));
    }

    [Fact]
    public async Task A_media_item_uploads_as_a_multipart_form()
    {
        // The value 41 in the reply is the id of the new item.
        using var gateway = new Gateway("""{"errorOrValue":{"value":41}}""");
        var (container, _) = Clients.Build(gateway.Url, Clients.ModuleInit("Qualara.Media.Web.ServiceClients"));

        var id = await container.Resolve<IMediaItemApiServiceAsyncClient>().CreateMediaItemAndUploadAsync(new CreateMediaItemAndUploadCommand
        {
            FileName = "a.txt", MediaItemName = "note", MediaType = "text/plain",
            FileRepresentation = new MemoryStream("file-content"u8.ToArray()),
        });

        Assert.Equal(41, id.UnwrapValue());
        var got = await gateway.Served;
        Assert.Equal(("POST", "/api/media/mediaItem/createMediaItemAndUpload"), (got.Method, got.Url));
        // The content type continues with a boundary parameter, so only its start is compared.
        Assert.StartsWith("multipart/form-data", got.ContentType);
        Assert.Contains("file-content", got.Body);
        // The file bytes and the other properties travel as separate parts, each named after its
        // property.
        Assert.Contains("name=\"MediaItemName\"", got.Body);
    }

    [Fact]
    public void Commands_that_answer_with_a_result_lead_a_dependent_sequence_typed_by_it()
    {
        // No module registrar is passed; the contract module alone provides IJsonService.
        var (container, _) = Clients.Build("http://127.0.0.1:1/");
        var json = container.Resolve<IJsonService>();
        var runner = new SequenceRunner();
        (ICommand Command, Type Result)[] commands =
        [
            (new RequeueEmailQueueItemsCommand { Filter = new EmailQueueItemFilter() }, typeof(RequeueEmailQueueItemsResult)),
            (new SetGiftCardWebCodesCommand { WebCodes = [] }, typeof(SetGiftCardWebCodesResult)),
            (new AllocateReservesAndReturnReservesCommand { StockAppendixId = 3 }, typeof(AllocateReservesAndReturnReservesResult)),
            (new CreateSalesPriceTypeCommand { DisplayName = "Net", SystemName = "net", IsEnabled = true, Kind = SalesPriceTypeKind.Ordinal, ModelUpdates = [] }, typeof(CreateSalesPriceTypeResult)),
            (new CopyMediaItemCommand { MediaItemId = 9 }, typeof(CopyMediaItemResult)),
            (new ExportShopifyGiftCardsCommand(), typeof(ExportShopifyGiftCardsResult)),
        ];

        foreach (var (command, result) in commands)
        {
            // As the server reads a batch's dependent sequence: the primary command's result type picks the sequence.
            var text = json.Serialize(new DependentCommandSequence { PrimaryCommand = command, DependentCommands = [] });
            json.Deserialize<ServerDependentCommandSequence>(text).Run(runner);
            // The runner is shared by all iterations, so each one overwrites ResultType from the
            // one before.
            Assert.Equal(result, runner.ResultType);
        }
    }

    [Fact]
    public void Codes_and_states_of_their_own_read_back_as_themselves()
    {
        var json = Clients.Build("http://127.0.0.1:1/").Container.Resolve<IJsonService>();
        // Serializes and then deserializes with the same service, so any difference comes from the
        // JSON mapping.
        T RoundTrip<T>(T value) => json.Deserialize<T>(json.Serialize(value));

        // Enums travel as numbers, so a member that shares another's number comes back as that other.
        Assert.NotEqual(UpdateSalesPriceTypeResultCode.Success, RoundTrip(UpdateSalesPriceTypeResultCode.OtherSetupOperationInProgress));
        Assert.NotEqual(CardReaderOperationState.Failed, RoundTrip(new CardReaderOperation { State = CardReaderOperationState.Cancelled }).State);
        Assert.NotEqual(CreateSaleGiftCardPaymentResultCode.WithdrawAlreadyExists, RoundTrip(CreateSaleGiftCardPaymentResultCode.GiftCardNotSold));
    }

    [Fact]
    public void An_actor_attachment_type_cleared_with_null_goes_as_null_and_reads_back()
    {
        var json = Clients.Build("http://127.0.0.1:1/").Container.Resolve<IJsonService>();

        var update = JObject.Parse(json.Serialize<IModelUpdateContract<ActorAttachment>>(
            new ChangeActorAttachmentModelUpdate { AttachmentTypeId = Optional.NewNullable<int?>(null) }));

        // An Optional set to null is written as an object whose value property is JSON null.
        Assert.Equal(JTokenType.Null, update["attachmentTypeId"]!["value"]!.Type);
        // Reading an attachment with a null attachmentTypeId gives a null property.
        Assert.Null(json.Deserialize<ActorAttachment>("""{"id":3,"attachmentTypeId":null}""").AttachmentTypeId);
    }

    /// <summary>
    /// Records the result type instead of running anything. A single command without dependencies
    /// is not expected in these tests and throws.
    /// </summary>
    private sealed class SequenceRunner : ICommandSequenceRunner
    {
        public Type? ResultType { get; private set; }

        public ServerSequenceResult RunSingle(ICommand command) => throw new NotSupportedException();

        public ServerSequenceResult RunCommandWithDependencies<T>(ICommandWithResult<T> primaryCommand, List<IMayDependOnInputCommand<T>> dependentCommands)
        {
            ResultType = typeof(T);
            // Returns a default response so that Run can complete.
            return ServerSequenceResult.Single(Response<T>.Create(default(T)!));
        }
    }
}
