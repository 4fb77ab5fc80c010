using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.PowerBiPublishAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Microsoft.PowerBI.Api;
using Microsoft.PowerBI.Api.Models;

namespace Qualara.SyncTool.Actions.PowerBiRefreshAction
{
    /// <summary>
    /// Triggers a refresh of a PowerBI dataset in the tenant's workspace, and (optionally) waits for it to finish.
    ///
    /// This is the second half of the publish/refresh split: PowerBI Publish only uploads the .pbix (quiet, no
    /// dataset refresh), leaving refreshing to the PowerBI service's own scheduled refresh or this action as an
    /// explicit step. The workspace is matched by WorkspaceName.
    ///
    /// If a full refresh exhausts the workspace's memory limit (the tenant model has outgrown it), the refresh
    /// is retried once as a clear-values + full refresh: ClearValues frees the refresh’s memory demand, then the
    /// full refresh loads the tables on the empty model. Disruptive for the minutes it takes — the model holds
    /// no data until the full refresh succeeds.
    ///
    /// Authentication uses a service principal (App-only) token — PowerBiTenantId/PowerBiClientId/PowerBiClientSecret.
    /// </summary>
    public class PowerBiRefreshAction : BaseAction
    {
        public override string ActionName { get; } = "PowerBI Refresh";

        public PowerBiRefreshAction(ModelController modelController) : base(modelController)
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
            var parameters = base.GetParameters();
            parameters.AddRange(new[]
            {
                new ParameterInfo { ParameterName = "PowerBiTenantId", ParameterValue = "", SupportOverwrite = false },
                new ParameterInfo { ParameterName = "PowerBiClientId", ParameterValue = "", SupportOverwrite = false },
                new ParameterInfo { ParameterName = "PowerBiClientSecret", ParameterValue = "" , SupportOverwrite = false},
                new ParameterInfo { ParameterName = "PowerBiWorkspaceName", ParameterValue =  "MisaviaBI - <TenantName> <OrganizationalUnit>" },
                new ParameterInfo { ParameterName = "PowerBiDatasetName", ParameterValue = "MisaviaBI" },
                new ParameterInfo { ParameterName = "PowerBiWaitForRefresh", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "PowerBiRefreshTimeoutSeconds", ParameterValue = "3600" }
            });
            return parameters;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);
            var step = Model.Settings.ActiveStepSettings;

            var tenantId = step.GetParameterValue("PowerBiTenantId");
            var clientId = step.GetParameterValue("PowerBiClientId");
            // Falls back to an empty string so a missing secret is caught by the required-field
            // check below.
            var clientSecret = PowerBiServiceClient.ResolveClientSecret(() => step.GetParameterValue("PowerBiClientSecret")) ?? "";
            var workspaceName = step.GetParameterValue("PowerBiWorkspaceName");
            var datasetName = step.GetParameterValue("PowerBiDatasetName");

            if (string.IsNullOrWhiteSpace(tenantId) || string.IsNullOrWhiteSpace(clientId) || string.IsNullOrWhiteSpace(clientSecret))
            { Model.Errors.Add("PowerBiTenantId, PowerBiClientId and PowerBiClientSecret are all required."); return; }
            if (string.IsNullOrWhiteSpace(workspaceName) || string.IsNullOrWhiteSpace(datasetName))
            { Model.Errors.Add("PowerBiWorkspaceName and PowerBiDatasetName are required."); return; }

            using var pbi = PowerBiServiceClient.Create(tenantId, clientId, clientSecret, cancellationToken);

            var workspace = pbi.FindWorkspace(workspaceName);
            if (workspace == null)
            {
                Model.Errors.Add($"Workspace '{workspaceName}' not found.");
                return;
            }

            // Dataset names are matched without regard to case, and the first match wins if
            // several differ only in case.
            var dataset = pbi.Client.Datasets.GetDatasetsInGroup(workspace.Id)
                .Value.FirstOrDefault(it => string.Equals(it.Name, datasetName, StringComparison.OrdinalIgnoreCase));
            if (dataset == null)
            {
                Model.Errors.Add($"Dataset '{datasetName}' not found in workspace '{workspaceName}'.");
                return;
            }

            // Remember the refresh that was latest before the trigger — only a newer one counts as ours.
            var waitForRefresh = step.GetBooleanParameterValue("PowerBiWaitForRefresh");
            // Read before the trigger because the refresh history shows only the newest entry;
            // without it an older finished refresh could be taken for this one.
            var previousRefresh = waitForRefresh
                ? GetLatestRefresh(pbi, workspace.Id, dataset.Id)?.RequestId
                : null;

            AddToJobResult($"Triggering refresh of '{datasetName}' in '{workspaceName}'...");
            // No refresh type is given, so the service's default type applies to this first
            // attempt.
            pbi.Client.Datasets.RefreshDatasetInGroup(workspace.Id, dataset.Id, new DatasetRefreshRequest(NotifyOption.NoNotification));
            AddToJobResult("Refresh queued.");

            if (!waitForRefresh) return;

            // A missing, unparsable, zero or negative timeout falls back to 3600 seconds.
            var timeout = int.TryParse(step.GetParameterValue("PowerBiRefreshTimeoutSeconds"), out var t) && t > 0 ? t : 3600;
            var failure = WaitForRefresh(pbi, workspace.Id, dataset.Id, datasetName, previousRefresh, timeout, cancellationToken);
            if (failure == null) return;

            // Only memory failures are retried; every other failure is reported once as it stands.
            if (!IsOutOfMemory(failure)) { Model.Errors.Add(failure); return; }

            AddToJobResult($"Not enough memory for a full refresh of '{datasetName}': clearing it first, then refreshing it again.");

            // ClearValues gives the following refresh a workspace that is entirely free, then the full refresh
            // has to fit the model on its own again after that.
            DatasetRefreshType[] refreshTypes = [DatasetRefreshType.ClearValues, DatasetRefreshType.Full];
            // Each step must finish before the next starts; a failed ClearValues stops the loop,
            // so the full refresh never runs on a half-cleared model.
            foreach (var refreshType in refreshTypes)
            {
                // Read again before each trigger, so each wait looks only for the refresh this
                // step queued.
                var previous = GetLatestRefresh(pbi, workspace.Id, dataset.Id)?.RequestId;
                pbi.Client.Datasets.RefreshDatasetInGroup(workspace.Id, dataset.Id, new DatasetRefreshRequest(NotifyOption.NoNotification, refreshType));
                AddToJobResult($"Refresh ({refreshType}) queued.");

                failure = WaitForRefresh(pbi, workspace.Id, dataset.Id, datasetName, previous, timeout, cancellationToken);
                if (failure != null)
                {
                    // The empty-model note is added only after ClearValues has succeeded, since
                    // only then has the data been dropped.
                    Model.Errors.Add(refreshType == DatasetRefreshType.ClearValues
                        ? failure
                        : failure + " The model is empty until a refresh succeeds.");
                    return;
                }
            }
        }

        /// <summary>
        /// Whether a failed refresh failed on memory, which is the one case worth retrying as clear-values +
        /// full refresh — other failures (gateway, credentials, ...) repeat just as well.
        /// </summary>
        private static bool IsOutOfMemory(string failure)
        {
            // Matches on text in the failure message, so a change in the service's wording turns a
            // memory failure into a plain error.
            return failure.Contains("Resource Governance", StringComparison.OrdinalIgnoreCase)
                || failure.Contains("enough memory", StringComparison.OrdinalIgnoreCase);
        }

        /// <returns>null when the refresh completed, otherwise the failure description</returns>
        private string? WaitForRefresh(PowerBiServiceClient pbi, Guid workspaceId, string datasetId, string datasetName, string? previousRequestId, int timeoutSeconds, CancellationToken cancellationToken)
        {
            AddToJobResult($"Waiting for the refresh of '{datasetName}' to finish...");
            // The timeout applies per wait, so the clear-and-refresh retry can take up to three
            // times timeoutSeconds in total.
            var timeoutUtc = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (DateTime.UtcNow < timeoutUtc)
            {
                // Polls every 20 seconds; cancellation returns null, the same value as success, so
                // the caller adds no error.
                if (cancellationToken.WaitHandle.WaitOne(TimeSpan.FromSeconds(20))) return null;

                var latest = GetLatestRefresh(pbi, workspaceId, datasetId);
                // An unchanged RequestId means the queued refresh has not shown up in the history
                // yet, so polling goes on.
                if (latest == null || latest.RequestId == previousRequestId) continue;

                // ReSharper disable once StringLiteralTypo https://learn.microsoft.com/en-us/rest/api/power-bi/datasets/get-refresh-history-in-group → "value[].status"
                if (string.Equals(latest.Status, "Unknown", StringComparison.OrdinalIgnoreCase)) continue; // still queued/in progress

                if (string.Equals(latest.Status, "Completed", StringComparison.OrdinalIgnoreCase))
                {
                    AddToJobResult($"Refresh of '{datasetName}' completed.");
                    return null;
                }

                // Any status other than Unknown or Completed counts as failure, and its exception
                // JSON is passed on for IsOutOfMemory to check.
                return $"Refresh of '{datasetName}' ended with status '{latest.Status}'. {latest.ServiceExceptionJson}";
            }
            return $"Refresh of '{datasetName}' did not finish within {timeoutSeconds} seconds.";
        }

        private static Refresh? GetLatestRefresh(PowerBiServiceClient pbi, Guid workspaceId, string datasetId)
        {
            // history is returned newest first
            return pbi.Client.Datasets.GetRefreshHistoryInGroup(workspaceId, datasetId, 1).Value.FirstOrDefault();
        }
    }
}
