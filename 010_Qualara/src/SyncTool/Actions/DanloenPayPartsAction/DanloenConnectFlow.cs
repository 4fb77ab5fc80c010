/*
 * Runs the browser half of an OAuth authorization-code sign-in. It builds the authorize URL with a
 * random state value, opens it through the shell, and waits on an HttpListener bound to the
 * redirect URI. A callback whose state does not match gets a 404, and the loop waits again. An
 * error or a missing code answers with a 400 page and throws, while a code answers 200 and is
 * returned.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction;

/// <summary>
/// Opens the Danløn OpenId Connect consent page in the browser and captures
/// the authorization code on a local one-shot HTTP listener at a dedicated
/// localhost port.
/// </summary>
public class DanloenConnectFlow
{
	private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(5);

	private readonly DanloenEndpoints _endpoints;
	private readonly string _clientId;
	private readonly int _port;

	public DanloenConnectFlow(DanloenEndpoints endpoints, string clientId, int port)
	{
		_endpoints = endpoints;
		_clientId = clientId;
		_port = port;
	}

	/// <summary>
	/// HttpListener prefixes must end with "/", and the same string is sent as redirect_uri, so
	/// both stay identical.
	/// </summary>
	public string RedirectUri => $"http://localhost:{_port}/danloen/callback/";

	/// <summary>
	/// Shows the Danløn login page and waits for the callback carrying the
	/// authorization code.
	/// </summary>
	public string WaitForAuthorizationCode(CancellationToken cancellationToken)
	{
		// 16 random bytes give 32 hex characters; the genuine callback must echo this exact value.
		string state = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));

		string url = _endpoints.AuthorizeUrl
			+ "?client_id=" + Uri.EscapeDataString(_clientId)
			+ "&scope=" + Uri.EscapeDataString("openid email offline_access")
			+ "&response_type=code"
			+ "&redirect_uri=" + Uri.EscapeDataString(RedirectUri)
			+ "&state=" + state;

		using var listener = new HttpListener();
		listener.Prefixes.Add(RedirectUri);
		// The listener starts before the browser opens, so a fast redirect cannot arrive with
		// nobody listening.
		listener.Start();

		Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });

		// The linked source fires on caller cancellation or after five minutes. The filter below
		// turns only the timeout into TimeoutException; caller cancellation propagates as
		// OperationCanceledException.
		using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
		timeoutCts.CancelAfter(Timeout);

		// Ignore requests we did not ask for, e.g. browser favicon probes.
		while (true)
		{
			var pendingContext = listener.GetContextAsync();

			try
			{
				pendingContext.Wait(timeoutCts.Token);
			}
			catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
			{
				throw new TimeoutException($"No answer from the Danløn login within {Timeout.TotalMinutes:0} minutes.");
			}

			var context = pendingContext.Result;
			var query = context.Request.QueryString;

			// Requests without a state, such as favicon probes, read null and so never match.
			if (query["state"] != state)
			{
				Respond(context, HttpStatusCode.NotFound, "");
				continue;
			}

			string? error = query["error"];
			if (error != null)
			{
				Respond(context, HttpStatusCode.BadRequest, "Forbindelsen til Danløn blev ikke oprettet. Du kan lukke dette vindue.");
				throw new InvalidOperationException("Danløn login failed: " + error + " " + query["error_description"]);
			}

			string? code = query["code"];
			if (string.IsNullOrEmpty(code))
			{
				Respond(context, HttpStatusCode.BadRequest, "Forbindelsen til Danløn blev ikke oprettet. Du kan lukke dette vindue.");
				throw new InvalidOperationException("Danløn redirected back without an authorization code.");
			}

			Respond(context, HttpStatusCode.OK, "SyncTool er nu forbundet til Danløn. Du kan lukke dette vindue.");
			return code;
		}
	}

	/// <summary>
	/// The message is HTML-encoded. ContentLength64 uses the UTF-8 byte count, which exceeds the
	/// character count because "ø" encodes as two bytes.
	/// </summary>
	private static void Respond(HttpListenerContext context, HttpStatusCode status, string message)
	{
		string html = "<!DOCTYPE html><html><head><meta charset=\"utf-8\">"
			+ "<title>Danløn</title></head>"
			+ "<body style=\"font-family:sans-serif;padding:2em\">"
			+ "<p>" + WebUtility.HtmlEncode(message) + "</p></body></html>";

		byte[] buffer = Encoding.UTF8.GetBytes(html);
		context.Response.StatusCode = (int)status;
		context.Response.ContentType = "text/html; charset=utf-8";
		context.Response.ContentLength64 = buffer.Length;
		context.Response.OutputStream.Write(buffer);
		context.Response.Close();
	}
}
