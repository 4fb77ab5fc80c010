using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WebClient.Http;

namespace Qualara.SyncTool.Common;

/// <summary>
/// Tells the server on every request which kind of client sends it and which run of that client
/// (one session id per process), so its monitoring can tell clients and sessions apart.
/// </summary>
public abstract class ClientSessionClientBehaviorBase : IHttpClientBehavior
{
	public const string ClientTypeHeader = "X-Client-Type";
	public const string ClientSessionHeader = "X-Client-Session";

	private static readonly string SessionId = Guid.NewGuid().ToString("N");

	protected abstract string ClientType { get; }

	public void Apply<TRequest>(TRequest request, IHttpHeaderContainer headers) where TRequest : IRequest
	{
		if (!headers.Contains(ClientTypeHeader))
		{
			headers.Add(ClientTypeHeader, ClientType);
		}
		if (!headers.Contains(ClientSessionHeader))
		{
			headers.Add(ClientSessionHeader, SessionId);
		}
	}
}
