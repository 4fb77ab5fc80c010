/*
 * Runs the web client end to end against Loopback: ItemClient posts commands the way generated
 * clients do, and the tests read what reached the server and what came back. Routes become /api/
 * plus their segments, commands go as JSON with a modelType member, upload commands as multipart
 * form data, and stream fetches as GET with the command in the query string. Replies arrive in an
 * errorOrValue envelope; an error code becomes its exception on unwrap, while a bad status or a
 * body that is not JSON throws CustomHttpException at once.
 */
using System.Globalization;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Contract.Upload;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.WebClient.Http;

namespace Qualara.Core.Contract.Tests;

/// <summary>
/// Enums travel as numbers, so Table is sent as 1.
/// </summary>
public enum ItemKind { Chair, Table }

public class Item
{
    public string Name { get; set; } = "";
}

public class GetItemCommand : ICommandWithResult<GetResult<Item>>
{
    public int Id { get; set; }
    public ItemKind Kind { get; set; }
    public Optional<string>? Note { get; set; }
}

/// <summary>
/// FileName and FileRepresentation form the file part of the multipart body, and the other
/// properties become plain form fields.
/// </summary>
public class UploadItemCommand : ICommand, IMultipartUploadCommand
{
    public int Id { get; set; }
    public required string FileName { get; set; }
    public required Stream FileRepresentation { get; set; }
}

/// <summary>
/// Written the way the generated service clients are.
/// </summary>
public class ItemClient(WebClientConfiguration config, ILog log, IHttpSender httpSender)
    : WebClient<ItemClient>(config, log, httpSender)
{
    public override ItemClient Service => this;

    public Task<Response<GetResult<Item>>> GetItemAsync(GetItemCommand command) =>
        _httpSender.PostAsync<Response<GetResult<Item>>>(command, "pos", "item", "getItem");

    public Response<GetResult<Item>> GetItem(GetItemCommand command) =>
        _httpSender.Post<Response<GetResult<Item>>>(command, new[] { "pos", "item", "getItem" });

    public Task<Response<Unit>> UploadAsync(UploadItemCommand command) =>
        _httpSender.PostAsync<Response<Unit>>(command, "pos", "item", "upload");

    /// <summary>
    /// The request's properties are encoded into the query string of a GET.
    /// </summary>
    public Task<Response<Api.Streams.IStreamWithMetadata>> GetFileAsync(GetItemCommand request) =>
        _httpSender.GetStreamAsync(request, "media", "mediaItem", "getMediaItemStream");
}

public class WebClientTests
{
    /// <summary>
    /// The envelope holds a GetResult with resultCode, entityName and the Item itself under value.
    /// </summary>
    private const string Chair = """{"errorOrValue":{"value":{"resultCode":0,"entityName":"Item","value":{"name":"chair"}}}}""";

    /// <summary>
    /// Every call makes a new sender and JSON service aimed at this server.
    /// </summary>
    private static ItemClient Client(Loopback server) =>
        new(new WebClientConfiguration { BaseAddress = server.BaseAddress }, new NoOpLogger(), Loopback.Sender(Loopback.Json()));

    [Fact]
    public async Task PostAsync_sends_the_command_as_json_to_its_route_and_reads_the_response()
    {
        using var server = new Loopback(200, Chair);
        var culture = CultureInfo.CurrentUICulture;
        // Under da-DK the test expects Accept-Language to carry "da".
        CultureInfo.CurrentUICulture = new CultureInfo("da-DK");
        try
        {
            // The scope's token is sent as the Authorization header as it stands, with no scheme
            // in front.
            using (TokenContext.BeginScope("token-1"))
            {
                var response = await Client(server).GetItemAsync(new GetItemCommand { Id = 7, Kind = ItemKind.Table, Note = Optional.New("x") });
                // The first unwrap opens the Response, the second the GetResult inside it.
                Assert.Equal("chair", response.UnwrapValue().UnwrapValue().Name);
            }
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }

        var got = await server.Served;
        Assert.Equal(("POST", "/api/pos/item/getItem"), (got.Method, got.Url));
        Assert.Equal("token-1", got.Headers["Authorization"]);
        Assert.Equal("da", got.Headers["Accept-Language"]);
        Assert.StartsWith("application/json", got.ContentType);
        var body = JObject.Parse(got.Body);
        Assert.Equal("GetItemCommand", (string?)body["modelType"]);
        Assert.Equal(7, (int)body["id"]!);
        Assert.Equal(1, (int)body["kind"]!);
        Assert.Equal("x", (string?)body["note"]!["value"]);
    }

    [Fact]
    public async Task Post_with_the_route_as_an_array_goes_the_same_way()
    {
        using var server = new Loopback(200, Chair);
        var response = Client(server).GetItem(new GetItemCommand { Id = 1 });
        Assert.Equal("chair", response.UnwrapValue().UnwrapValue().Name);
        Assert.Equal("/api/pos/item/getItem", (await server.Served).Url);
    }

    [Fact]
    public async Task A_failed_response_becomes_its_exception()
    {
        // Error code 5 gives ErrorCode.NotExists, and unwrapping raises EntityNotExistsException
        // with the server's message, although the status is 200.
        using var server = new Loopback(200, """{"errorOrValue":{"error":{"errorCode":5,"message":"Item 7 is gone","data":""}}}""");
        var response = await Client(server).GetItemAsync(new GetItemCommand { Id = 7 });
        Assert.True(response.IsError(ErrorCode.NotExists));
        var error = Assert.Throws<EntityNotExistsException>(() => response.UnwrapValue());
        Assert.Contains("Item 7 is gone", error.Message);
    }

    /// <summary>
    /// A 500 with a well-formed error envelope, an empty body at 200 and an HTML page at 502 all
    /// throw, each carrying its status.
    /// </summary>
    [Theory]
    [InlineData(500, """{"errorOrValue":{"error":{"errorCode":0,"message":"boom","data":""}}}""")]
    [InlineData(200, "")]
    [InlineData(502, "<!DOCTYPE html><html></html>")]
    public async Task A_bad_status_or_a_body_that_is_not_json_throws(int status, string body)
    {
        using var server = new Loopback(status, body);
        var error = await Assert.ThrowsAsync<CustomHttpException>(() => Client(server).GetItemAsync(new GetItemCommand()));
        Assert.Equal((HttpStatusCode)status, error.StatusCode);
    }

    [Fact]
    public async Task An_upload_command_goes_as_multipart_with_its_file()
    {
        // An empty errorOrValue counts as a success with no value.
        using var server = new Loopback(200, """{"errorOrValue":{}}""");
        var file = new MemoryStream(Encoding.UTF8.GetBytes("file-content"));
        var response = await Client(server).UploadAsync(new UploadItemCommand { Id = 3, FileName = "a.txt", FileRepresentation = file });

        Assert.False(response.IsFailed);
        var got = await server.Served;
        Assert.StartsWith("multipart/form-data", got.ContentType);
        // The multipart writer puts the file name without quotes.
        Assert.Contains("name=\"FileRepresentation\"; filename=a.txt", got.Body);
        Assert.Contains("file-content", got.Body);
        Assert.Contains("name=\"Id\"", got.Body);
    }

    [Fact]
    public async Task GetStream_reads_a_file_with_its_metadata()
    {
        // An inline Content-Disposition with a file name gives Inline true and the name bill.pdf.
        using var server = new Loopback(200, "PDF-BYTES", "application/pdf",
            r => r.AddHeader("Content-Disposition", "inline; filename=\"bill.pdf\""));
        var response = await Client(server).GetFileAsync(new GetItemCommand { Id = 9, Kind = ItemKind.Table });

        using var file = response.UnwrapValue();
        Assert.Equal(("bill.pdf", "application/pdf", true), (file.FileName, file.MediaType, file.Inline));
        Assert.Equal("PDF-BYTES", await new StreamReader(file.Stream).ReadToEndAsync());
        var got = await server.Served;
        Assert.Equal("GET", got.Method);
        // The route gets a trailing slash and then id=9 and kind=1, camel-cased with the enum as
        // its number; the null Note is left out.
        Assert.Equal("/api/media/mediaItem/getMediaItemStream/?id=9&kind=1", got.Url);
    }

    /// <summary>
    /// Nullable members with a value are sent as that value, and the null Size is left out.
    /// </summary>
    [Fact]
    public void A_query_sends_the_value_of_a_nullable_member_and_leaves_out_a_null_one() =>
        Assert.Equal("page=3&kind=1", new ParameterEncoder().EncodeUriParameter(
            new { Page = (int?)3, Kind = (ItemKind?)ItemKind.Table, Size = (int?)null }));
}
