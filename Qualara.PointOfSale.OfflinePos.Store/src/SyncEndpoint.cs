namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// The sync server the device talks to now, and its access key. The shells' HttpClient is based on
/// <see cref="Placeholder"/>; <see cref="SyncEndpointHandler"/> sends each request to the current server, so the
/// address can change while the client lives.
/// </summary>
public sealed class SyncEndpoint
{
	public static readonly Uri Placeholder = new("http://sync-server.invalid/");

	private volatile Target _target;

	public SyncEndpoint(Uri current, string? accessKey) => _target = new Target(current, accessKey);

	public Uri Current => _target.Address;

	public string? AccessKey => _target.AccessKey;

	/// <summary>The token of the signed-in user, asked for on each request; null when nobody is signed in.</summary>
	public Func<Task<string?>>? UserToken { get; set; }

	public void Change(Uri current, string? accessKey) => _target = new Target(current, accessKey);

	private sealed record Target(Uri Address, string? AccessKey);
}

/// <summary>Sends requests made against <see cref="SyncEndpoint.Placeholder"/> to the current sync server, with its access key and the user's token.</summary>
public sealed class SyncEndpointHandler(SyncEndpoint endpoint) : DelegatingHandler
{
	protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
	{
		var placeholder = SyncEndpoint.Placeholder.AbsoluteUri;
		if (request.RequestUri?.AbsoluteUri is { } address && address.StartsWith(placeholder, StringComparison.OrdinalIgnoreCase))
			request.RequestUri = new Uri(endpoint.Current, address[placeholder.Length..]);
		if (endpoint.AccessKey is { Length: > 0 } key)
			request.Headers.Add("X-Sapera-Sync-Key", key);
		if (!request.Headers.Contains("X-Sapera-User-Token") && endpoint.UserToken is { } token && await token() is { Length: > 0 } user)
			request.Headers.Add("X-Sapera-User-Token", user);
		return await base.SendAsync(request, cancellationToken);
	}
}
