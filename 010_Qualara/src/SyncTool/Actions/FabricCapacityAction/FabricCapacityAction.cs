/*
 * Switches a Microsoft Fabric capacity on or off through Azure Resource Manager, driven by the
 * active step's parameters. ProcessInternal validates every input, fetches one bearer token and
 * reads the capacity's state first. Resume then starts the capacity and polls until it is Active;
 * Suspend stops it if it is Active; SuspendIfClosed stops it only when local time is outside an
 * opening window. Invalid input and HTTP failures go to Model.Errors and end the step, and a 403
 * also gets a role-assignment hint. That hint is built several calls deeper, so ProcessInternal
 * first stores the client and resource ids in fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using Azure.Core;
using Azure.Identity;
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.PowerBiPublishAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.FabricCapacityAction
{
    /// <summary>
    /// Puts a Microsoft Fabric capacity to sleep and wakes it up again, through the
    /// Azure Resource Manager API.
    /// </summary>
    public class FabricCapacityAction : BaseAction
    {
        /// <summary>
        /// ValidateInputs parses this case-insensitively from the Operation parameter, so the
        /// member names are the accepted texts. Enum.TryParse also takes numeric text: "1" selects
        /// Suspend, and an undefined number such as "9" parses too and reaches the default branch
        /// in ProcessInternal.
        /// </summary>
        private enum CapacityOperation
        {
            Resume,
            Suspend,
            SuspendIfClosed
        }

        public override string ActionName { get; } = "Fabric Capacity";
        private const string ApiVersion = "2023-11-01";
        /// <summary>Azure Resource Manager; the "AzureArmUrl" setting (key-value configuration) points it elsewhere.</summary>
        private static string ArmRoot => Qualara.Core.Config.KeyValueConfiguration.Instance.Dictionary.GetValueOrDefault("AzureArmUrl") ?? "https://management.azure.com";
        /// <summary>
        /// The token scope stays the same even when the AzureArmUrl setting redirects ArmRoot.
        /// </summary>
        private static readonly string[] _scopes = { "https://management.azure.com/.default" };
        private static readonly HttpClient _http = new HttpClient();

        /// <summary>
        /// Set in ProcessInternal once the inputs validate, and read only by
        /// BuildAuthorizationHint, which runs after that point.
        /// </summary>
        private string _clientId = "";

        // Remembered from Process for the authorization hint.
        private string _resourceId = "";

        public FabricCapacityAction(ModelController modelController) : base(modelController)
        {
            SupportExecute = true;
            RequiresDirectDatabaseAccess = true;
        }

        public override string GetLocalizedActionName()
        {
            return ActionName;
        }

        public override List<ParameterInfo> GetParameters()
        {
            List<ParameterInfo> parameters = base.GetParameters();

            // Defaults: Operation starts as Resume, the opening window as 07:00 to 19:00, and
            // ResumeTimeoutSeconds as 600, the same value ReadTimeoutSeconds falls back to.
            parameters.AddRange(new[]
            {
                new ParameterInfo { ParameterName = "AzureTenantId", ParameterValue = "", SupportOverwrite = false },
                new ParameterInfo { ParameterName = "AzureClientId", ParameterValue = "", SupportOverwrite = false },
                new ParameterInfo { ParameterName = "AzureClientSecret", ParameterValue = "", SupportOverwrite = false },

                new ParameterInfo { ParameterName = "SubscriptionId", ParameterValue = "" },
                new ParameterInfo { ParameterName = "ResourceGroup", ParameterValue = "" },

                new ParameterInfo { ParameterName = "Operation", ParameterValue = "Resume", SortOrder = 1 },
                new ParameterInfo { ParameterName = "CapacityName", ParameterValue = "", SortOrder = 2 },

                new ParameterInfo { ParameterName = "OpenFrom", ParameterValue = "07:00", SortOrder = 3 },
                new ParameterInfo { ParameterName = "OpenTo", ParameterValue = "19:00", SortOrder = 4 },

                new ParameterInfo { ParameterName = "ResumeTimeoutSeconds", ParameterValue = "600" }
            });

            return parameters;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            StepSettings step = Model.Settings.ActiveStepSettings;

            string tenantId = step.GetParameterValue("AzureTenantId");
            string clientId = step.GetParameterValue("AzureClientId");
            // A null secret becomes an empty string, which ValidateInputs then reports as missing.
            string clientSecret = PowerBiServiceClient.ResolveClientSecret(() => step.GetParameterValue("AzureClientSecret")) ?? "";
            string subscriptionId = step.GetParameterValue("SubscriptionId");
            string resourceGroup = step.GetParameterValue("ResourceGroup");
            string capacityName = step.GetParameterValue("CapacityName");
            string operationValue = step.GetParameterValue("Operation");

            // All inputs are checked before any token request or HTTP call, so a step with bad
            // input contacts nothing.
            if (!ValidateInputs(tenantId, clientId, clientSecret, subscriptionId, resourceGroup, capacityName, operationValue, out CapacityOperation operation))
            {
                return;
            }

            // For subscription "s1", group "rg" and capacity "cap" this is
            // "/subscriptions/s1/resourceGroups/rg/providers/Microsoft.Fabric/capacities/cap";
            // GetState and InvokeAction append it to ArmRoot.
            string resourceId = $"/subscriptions/{subscriptionId}/resourceGroups/{resourceGroup}/providers/Microsoft.Fabric/capacities/{capacityName}";
            _clientId = clientId;
            _resourceId = resourceId;

            // One token is fetched here and reused for the first read, the action call and every
            // poll. An authentication failure surfaces as an exception from GetToken, not as an
            // entry in Model.Errors.
            string token = PowerBiServiceClient.Credential(tenantId, clientId, clientSecret)
                .GetToken(new TokenRequestContext(_scopes), cancellationToken)
                .Token;

            // The state is read before any operation so each one can skip work already done; null
            // means GetState has already recorded the failure.
            string state = GetState(token, resourceId, cancellationToken);
            if (state == null)
            {
                return;
            }

            AddToJobResult($"Capacity '{capacityName}' is currently '{state}'.");

            switch (operation)
            {
                case CapacityOperation.Resume:
                    Resume(token, resourceId, capacityName, state, ReadTimeoutSeconds(step), cancellationToken);
                    break;
                case CapacityOperation.Suspend:
                    Suspend(token, resourceId, capacityName, state, cancellationToken);
                    break;
                case CapacityOperation.SuspendIfClosed:
                    SuspendIfClosed(step, token, resourceId, capacityName, state, cancellationToken);
                    break;
                default:
                    // Reached for numeric Operation values outside the enum, which Enum.TryParse
                    // accepts.
                    Model.Errors.Add($"Unhandled operation '{operation}'.");
                    break;
            }
        }

        private void Resume(string token, string resourceId, string capacityName, string state, int timeoutSeconds, CancellationToken cancellationToken)
        {
            // Only "Active" counts as running; any other state, including one still in transition,
            // leads to a resume call.
            if (IsRunning(state))
            {
                AddToJobResult("Already running — nothing to do.");
                return;
            }

            AddToJobResult("Resuming capacity...");
            if (!InvokeAction(token, resourceId, "resume", cancellationToken))
            {
                return;
            }

            // The resume action answers before the capacity is actually up.
            DateTime deadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            // Polls every 15 seconds until the deadline, so the default 600 seconds allows at most
            // 40 checks. The condition is tested before each wait, so the last check can land up
            // to one wait and one request past the deadline.
            while (DateTime.UtcNow < deadline)
            {
                // WaitOne returns true as soon as the token is cancelled, which ends the step
                // early without an error. It returns false after the full 15 seconds.
                if (cancellationToken.WaitHandle.WaitOne(TimeSpan.FromSeconds(15)))
                {
                    return;
                }

                string current = GetState(token, resourceId, cancellationToken);
                if (current == null)
                {
                    return;
                }

                if (IsRunning(current))
                {
                    AddToJobResult($"Capacity '{capacityName}' is running.");
                    return;
                }

                // Each non-running poll adds a line, so a 600-second wait can add up to 40 lines
                // to the job result.
                AddToJobResult($"Waiting for capacity to start (state '{current}')...");
            }

            // Reached only when the deadline passes without an Active state, a failed read or a
            // cancellation.
            Model.Errors.Add($"Capacity '{capacityName}' did not reach the running state within {timeoutSeconds} seconds.");
        }

        private void Suspend(string token, string resourceId, string capacityName, string state, CancellationToken cancellationToken)
        {
            // Any state other than "Active" counts as paused, including one still in transition.
            if (!IsRunning(state))
            {
                AddToJobResult("Already paused — nothing to do.");
                return;
            }

            AddToJobResult("Suspending capacity...");
            // Suspend returns once the call is accepted; unlike Resume, it does not poll for the
            // new state.
            if (InvokeAction(token, resourceId, "suspend", cancellationToken))
            {
                AddToJobResult($"Capacity '{capacityName}' suspended.");
            }
        }

        private void SuspendIfClosed(StepSettings step, string token, string resourceId, string capacityName, string state, CancellationToken cancellationToken)
        {
            string openFrom = step.GetParameterValue("OpenFrom");
            string openTo = step.GetParameterValue("OpenTo");

            // TimeSpan.TryParse reads "07:00" as seven hours, but a bare number such as "7" parses
            // as seven days, which no time of day reaches.
            if (!TimeSpan.TryParse(openFrom, out TimeSpan from) || !TimeSpan.TryParse(openTo, out TimeSpan to))
            {
                Model.Errors.Add($"OpenFrom and OpenTo must be times on the HH:mm format: '{openFrom}', '{openTo}'.");
                return;
            }

            // DateTime.Now is the host's local time, so the window is judged in the machine's time
            // zone.
            TimeSpan now = DateTime.Now.TimeOfDay;

            // A window that crosses midnight (22:00 to 06:00) is the normal case for a
            // night shift; TimeSpan comparison alone would see it as empty.
            if (IsWithinOpeningHours(now, from, to))
            {
                AddToJobResult($"Inside opening hours ({openFrom}-{openTo}) — leaving capacity '{capacityName}' running.");
                return;
            }

            AddToJobResult($"Outside opening hours ({openFrom}-{openTo}) — putting capacity back to sleep.");
            // Suspend re-checks the state read earlier and does nothing unless the capacity is
            // Active.
            Suspend(token, resourceId, capacityName, state, cancellationToken);
        }

        /// <summary>
        /// The start is inclusive and the end exclusive. With 07:00 to 19:00, 19:00 counts as
        /// closed. With 22:00 to 06:00, 23:00 and 05:59 count as open and 12:00 as closed. Equal
        /// bounds such as 08:00 to 08:00 give an empty window, so the capacity always counts as
        /// closed.
        /// </summary>
        private static bool IsWithinOpeningHours(TimeSpan now, TimeSpan openFrom, TimeSpan openTo)
        {
            if (openFrom <= openTo)
            {
                return now >= openFrom && now < openTo;
            }

            return now >= openFrom || now < openTo;
        }

        private static bool IsRunning(string state)
        {
            return string.Equals(state, "Active", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the capacity's state, an empty string when the JSON state is null, or null after
        /// recording an error; callers stop on null.
        /// </summary>
        private string GetState(string token, string resourceId, CancellationToken cancellationToken)
        {
            using HttpRequestMessage request = BuildRequest(HttpMethod.Get, token, $"{ArmRoot}{resourceId}?api-version={ApiVersion}");
            using HttpResponseMessage response = _http.Send(request, cancellationToken);

            string body = ReadBody(response);
            if (!response.IsSuccessStatusCode)
            {
                ReportFailure("Could not read the Fabric capacity", response, body);
                return null;
            }

            using JsonDocument document = JsonDocument.Parse(body);
            if (document.RootElement.TryGetProperty("properties", out JsonElement properties) &&
                properties.TryGetProperty("state", out JsonElement stateElement))
            {
                // GetString throws if state is neither a string nor null; a JSON null gives "",
                // which IsRunning treats as not running.
                return stateElement.GetString() ?? "";
            }

            Model.Errors.Add("The Fabric capacity response did not contain properties.state.");
            return null;
        }

        /// <summary>
        /// POSTs with no body. Any 2xx status, such as 202 Accepted, counts as success even if the
        /// capacity has not changed state yet.
        /// </summary>
        private bool InvokeAction(string token, string resourceId, string action, CancellationToken cancellationToken)
        {
            using HttpRequestMessage request = BuildRequest(HttpMethod.Post, token, $"{ArmRoot}{resourceId}/{action}?api-version={ApiVersion}");
            using HttpResponseMessage response = _http.Send(request, cancellationToken);

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            ReportFailure($"The '{action}' call failed", response, ReadBody(response));
            return false;
        }

        private void ReportFailure(string what, HttpResponseMessage response, string body)
        {
            string message = $"{what} ({(int)response.StatusCode}): {body}";

            // Only a 403 gets the role-assignment hint; a 401 and other failures carry just the
            // status and body.
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                message += Environment.NewLine + BuildAuthorizationHint(body);
            }

            Model.Errors.Add(message);
        }

        /// <summary>
        /// Builds several lines joined by Environment.NewLine from _clientId, _resourceId and the
        /// principal id found in the 403 body, including ready-made az role-assignment commands.
        /// </summary>
        private string BuildAuthorizationHint(string body)
        {
            // The 403 body may name the object id of the principal the check ran against.
            string principalId = Regex.Match(body, "object id '([0-9a-fA-F-]{36})'").Groups[1].Value;

            // When the body names no object id, Groups[1].Value is empty. The hint then falls back
            // to a shell substitution that looks up the service principal id from the client id.
            string assignee = principalId.Length > 0 ? principalId : $"$(az ad sp show --id {_clientId} --query id -o tsv)";

            // An app registration and the service principal created from it carry
            // different object ids. The 403 names the service principal's, and a role
            // assigned to the application registration's own id is a second, distinct
            // assignment that never applies.
            return string.Join(Environment.NewLine,
                $"The service principal has no role on this capacity. App (client) id {_clientId}; " +
                $"assign the role to its SERVICE PRINCIPAL object id {assignee} — an app registration " +
                "and its service principal are different objects with different ids, and assigning to the " +
                "wrong one creates an assignment that never applies.",
                "Contributor is required, not Reader: this action calls capacities/read, " +
                "capacities/suspend/action and capacities/resume/action, and Reader grants only the first.",
                "Creating the assignment needs Owner or User Access Administrator on the scope:",
                $"  az role assignment create --assignee-object-id {assignee} --assignee-principal-type ServicePrincipal --role Contributor --scope \"{_resourceId}\"",
                $"  az role assignment list --scope \"{_resourceId}\" --include-inherited -o table   (shows what is assigned today, and to whom)");
        }

        private static HttpRequestMessage BuildRequest(HttpMethod method, string token, string url)
        {
            return new HttpRequestMessage(method, url) { Headers = { Authorization = new AuthenticationHeaderValue("Bearer", token) } };
        }

        private static string ReadBody(HttpResponseMessage response)
        {
            // Reads synchronously to match the synchronous Send; disposing the reader also
            // disposes the content stream.
            using var stream = new StreamReader(response.Content.ReadAsStream());
            return stream.ReadToEnd();
        }

        private int ReadTimeoutSeconds(StepSettings step)
        {
            // Non-numeric, zero or negative values fall back to 600. For example, "abc" and "-5"
            // give 600 and "120" gives 120. Text too large for an int also fails parsing and gives
            // 600.
            if (!int.TryParse(step.GetParameterValue("ResumeTimeoutSeconds"), out int seconds) || seconds <= 0)
            {
                return 600;
            }

            return seconds;
        }

        private bool ValidateInputs(string tenantId, string clientId, string clientSecret, string subscriptionId,
            string resourceGroup, string capacityName, string operationValue, out CapacityOperation operation)
        {
            operation = CapacityOperation.Resume;
            // Problems are collected rather than returned at the first one, so a single report
            // lists everything to fix.
            var problems = new List<string>();

            if (string.IsNullOrWhiteSpace(tenantId))
            {
                problems.Add("AzureTenantId is empty");
            }

            if (string.IsNullOrWhiteSpace(clientId))
            {
                problems.Add("AzureClientId is empty");
            }

            if (string.IsNullOrWhiteSpace(clientSecret))
            {
                problems.Add("AzureClientSecret is empty (it also resolves from the shared credential store)");
            }

            if (string.IsNullOrWhiteSpace(subscriptionId))
            {
                problems.Add("SubscriptionId is empty");
            }

            if (string.IsNullOrWhiteSpace(resourceGroup))
            {
                problems.Add("ResourceGroup is empty");
            }

            if (string.IsNullOrWhiteSpace(capacityName))
            {
                problems.Add("CapacityName is empty");
            }

            // A null or empty Operation fails here and shows as '' in the message.
            if (!Enum.TryParse(operationValue, ignoreCase: true, out operation))
            {
                problems.Add($"Operation must be Resume, Suspend or SuspendIfClosed, not '{operationValue}'");
            }

            if (problems.IsEmpty())
            {
                return true;
            }

            ReportDidNotRun(problems);
            return false;
        }

        private void ReportDidNotRun(List<string> problems)
        {
            // Problems are joined in check order with ". " plus a final period, for example
            // "ResourceGroup is empty. CapacityName is empty."
            string problem = $"Step did not run — the capacity was NOT touched. {problems.AsJoinedString(". ")}.";

            AddToJobResult(problem);
            Model.Errors.Add(problem);
        }
    }
}
