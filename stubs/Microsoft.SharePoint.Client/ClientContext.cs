// Stand-in for Microsoft.SharePoint.Client (CSOM, not served): the calls of the SyncTool's SharePoint upload, sent to the
// SharePoint REST API of the site (GET _api/web/title, POST _api/web/GetFolderByServerRelativeUrl(...)/Files/add(...)).
using System.Linq.Expressions;
using System.Net;
using System.Text.Json;

namespace Microsoft.SharePoint.Client;

/// <summary>A site; queued calls run at <see cref="ExecuteQuery"/>.</summary>
public class ClientContext : IDisposable
{
    private readonly List<Func<HttpClient, Task>> _pending = new();
    private HttpClient? _http;

    public ClientContext(string webFullUrl)
    {
        Url = webFullUrl.TrimEnd('/');
        Web = new Web(this);
    }

    public string Url { get; }

    public Web Web { get; }

    public ICredentials? Credentials { get; set; }

    /// <summary>
    /// Only a Web is loaded, and only its Title, through one REST call. The retrievals are ignored
    /// and any other object is left unloaded, unlike CSOM, which loads the requested properties of
    /// any client object.
    /// </summary>
    public void Load<T>(T clientObject, params Expression<Func<T, object>>[] retrievals)
    {
        if (clientObject is Web web)
        {
            Enqueue(async http => web.Title = JsonDocument.Parse(await http.GetStringAsync(Url + "/_api/web/title")).RootElement.GetProperty("value").GetString());
        }
    }

    /// <summary>
    /// Each queued call is its own REST request, and the calls run one after another, whereas CSOM
    /// sends the whole batch in one request. When a call fails, the earlier ones have already taken
    /// effect on the site. The later ones are dropped, because the queue was cleared before the
    /// loop.
    /// </summary>
    public void ExecuteQuery()
    {
        _http ??= new HttpClient(new HttpClientHandler { Credentials = Credentials }) { DefaultRequestHeaders = { { "Accept", "application/json" } } };
        var pending = _pending.ToList();
        _pending.Clear();
        foreach (var call in pending)
        {
            call(_http).GetAwaiter().GetResult();
        }
    }

    internal void Enqueue(Func<HttpClient, Task> call) => _pending.Add(call);

    public void Dispose() => _http?.Dispose();
}

public class Web
{
    private readonly ClientContext _context;

    internal Web(ClientContext context)
    {
        _context = context;
        Folders = new FolderCollection(context);
    }

    public string? Title { get; internal set; }

    public FolderCollection Folders { get; }

    public Folder GetFolderByServerRelativeUrl(string serverRelativeUrl) => new(_context, serverRelativeUrl);
}

public class FolderCollection
{
    private readonly ClientContext _context;

    internal FolderCollection(ClientContext context) => _context = context;

    public Folder Add(string url)
    {
        _context.Enqueue(http => Send(http, HttpMethod.Post, $"{_context.Url}/_api/web/folders/add('{Uri.EscapeDataString(url)}')", null));
        return new Folder(_context, url);
    }

    internal static async Task Send(HttpClient http, HttpMethod method, string url, byte[]? content)
    {
        using var request = new HttpRequestMessage(method, url) { Content = content == null ? null : new ByteArrayContent(content) };
        using var response = await http.SendAsync(request);
        response.EnsureSuccessStatusCode();
    }
}

public class Folder
{
    internal Folder(ClientContext context, string serverRelativeUrl)
    {
        ServerRelativeUrl = serverRelativeUrl;
        Files = new FileCollection(context, this);
    }

    public string ServerRelativeUrl { get; }

    public FileCollection Files { get; }
}

public class FileCollection
{
    private readonly ClientContext _context;
    private readonly Folder _folder;

    internal FileCollection(ClientContext context, Folder folder)
    {
        _context = context;
        _folder = folder;
    }

    public File Add(FileCreationInformation parameters)
    {
        var name = parameters.Url.Split('/').Last();
        var url = $"{_context.Url}/_api/web/GetFolderByServerRelativeUrl('{Uri.EscapeDataString(_folder.ServerRelativeUrl)}')" +
                  $"/Files/add(url='{Uri.EscapeDataString(name)}',overwrite={(parameters.Overwrite ? "true" : "false")})";
        _context.Enqueue(http => FolderCollection.Send(http, HttpMethod.Post, url, parameters.Content));
        return new File(name);
    }
}

public class File
{
    internal File(string name) => Name = name;

    public string Name { get; }
}

public class FileCreationInformation
{
    public byte[] Content { get; set; } = [];

    public bool Overwrite { get; set; }

    public string Url { get; set; } = "";
}
