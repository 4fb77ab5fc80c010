/*
 * Runs a step that sends an HTTP GET to a configured URL and fails the step when the answer is not
 * successful or its body differs from an expected text. ProcessInternal reads the step's Url,
 * ExpectedResponse and TimeoutSeconds parameters and resolves placeholders through the model
 * controller. It sends the request under a timeout linked to the caller's token and logs status
 * and body to the job result. It then passes them to CheckUrlResponse.GetFailure, whose non-null
 * message becomes the thrown exception.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;

namespace Qualara.SyncTool.Actions.CheckUrlAction
{
	/// <summary>
	/// Builds the pass/fail message for a check-url response.
	/// </summary>
	public static class CheckUrlResponse
	{
		/// <summary>
		/// Returns null when the response is acceptable (a 2xx answer, and either no
		/// <paramref name="expectedResponse"/> is configured or the body matches it); otherwise a failure message.
		/// </summary>
		public static string GetFailure(string url, int statusCode, bool isSuccessStatusCode, string actualResponse, string expectedResponse)
		{
			if (!isSuccessStatusCode)
			{
				return $"'{url}' answered HTTP {statusCode}.";
			}
			if (string.IsNullOrWhiteSpace(expectedResponse))
			{
				return null;
			}
			// Both sides are trimmed before an ordinal, case-sensitive compare, so a body of "OK"
			// plus a trailing newline matches "OK", but "ok" does not.
			if (!string.Equals(actualResponse.Trim(), expectedResponse.Trim(), StringComparison.Ordinal))
			{
				return $"Unexpected response from '{url}'. Expected '{expectedResponse}', got '{actualResponse}' (HTTP {statusCode}).";
			}
			return null;
		}
	}

	/// <summary>
	/// Performs an HTTP GET against a configurable URL and reports whether it answered successfully.
	/// </summary>
	public class CheckUrlAction : BaseExecuteAction
	{
		/// <summary>
		/// Static, so every action instance sends through one client; the per-request timeout comes
		/// from the cancellation token below instead.
		/// </summary>
		private static readonly HttpClient _http = new HttpClient();

		public override string ActionName { get; } = "Check URL";

		public CheckUrlAction(ModelController modelController)
			: base(modelController)
		{
		}

		public override string GetLocalizedActionName()
		{
			return Properties.Resource.ActionCheckUrl;
		}

		public override List<ParameterInfo> GetParameters()
		{
			var parameters = base.GetParameters();
			parameters.Add(new ParameterInfo { ParameterName = "Url" });
			parameters.Add(new ParameterInfo { ParameterName = "ExpectedResponse" });
			// The default of 30 offered here matches the fallback ProcessInternal uses when the
			// parameter lookup yields null.
			parameters.Add(new ParameterInfo { ParameterName = "TimeoutSeconds", ParameterValue = "30" });
			return parameters;
		}

		protected override void ProcessInternal(CancellationToken cancellationToken)
		{
			base.ProcessInternal(cancellationToken);

			var stepSettings = Model.Settings.GetSelectedStepSettings();
			var url = _modelController.SetParameters(stepSettings.GetParameterValue("Url"));
			if (string.IsNullOrWhiteSpace(url))
			{
				throw new Exception("'Url' must be set to the URL to check.");
			}

			var expectedResponse = _modelController.SetParameters(stepSettings.GetParameterValue("ExpectedResponse")) ?? string.Empty;
			var timeoutSeconds = stepSettings.GetIntParameterValueOrNull("TimeoutSeconds") ?? 30;

			// Linking keeps the caller's cancellation working while CancelAfter adds the timeout;
			// with TimeoutSeconds 30 the send is cancelled after 30 seconds even if the caller
			// never cancels.
			using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
			cts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));

			using var request = new HttpRequestMessage(HttpMethod.Get, url);
			HttpResponseMessage response;
			// The filter tells the two cancellations apart: if the caller's token is not
			// cancelled, only the timeout can have fired, so it is reported as no response; a
			// caller cancellation propagates unchanged.
			try
			{
				response = _http.Send(request, cts.Token);
			}
			catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
			{
				throw new Exception($"No response from '{url}' within {timeoutSeconds} second(s).");
			}

			using (response)
			{
				// The body is read with the caller's token, not the linked one, so the timeout
				// applies only to the send.
				string responseBody = response.Content.ReadAsStringAsync(cancellationToken).GetAwaiter().GetResult();
				// Status and body are logged before the check, so a failing run still records what
				// came back.
				AddToJobResult($"GET {url} -> HTTP {(int)response.StatusCode} ({response.StatusCode}): {responseBody}");

				var failure = CheckUrlResponse.GetFailure(url, (int)response.StatusCode, response.IsSuccessStatusCode, responseBody, expectedResponse);
				if (failure != null)
				{
					throw new Exception(failure);
				}
			}
		}
	}
}
