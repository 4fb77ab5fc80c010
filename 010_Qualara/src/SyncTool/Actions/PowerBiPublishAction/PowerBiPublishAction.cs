/*
 * Publishes a PBIX file to a Power BI workspace as a sync-tool action, then configures the dataset
 * the import creates. ProcessInternal reads the step settings and stops early when required
 * settings are missing, when the PBIX is unchanged since its last publish, or when the dim_user_ou
 * lookup is empty. Otherwise it runs six reported phases: find or create the workspace, import the
 * file (or a copy with pages hidden), take over the dataset, set its mashup parameters, bind SQL
 * credentials, and optionally set a schedule and start a refresh. The server, database and SQL
 * login all come from the single AzureSqlConnectionString through ParseConnectionString. One
 * PowerBiServiceClient per run is handed to every helper, and PublishStateStore keeps the last
 * published file time so later runs can skip work.
 */
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;
using Hangfire.Server;
using System.Net;
using Microsoft.Data.SqlClient;
using ParameterInfo = Qualara.SyncTool.Sync.BaseClasses.ParameterInfo;

namespace Qualara.SyncTool.Actions.PowerBiPublishAction
{
    /// <summary>
    /// Step action that drives the whole publish from ProcessInternal; the private helpers each
    /// report progress through AddToJobResult and either add to Model.Errors or throw when they
    /// cannot continue.
    /// </summary>
    public class PowerBiPublishAction : BaseAction
    {
        /// <summary>
        /// Fixed display name, also returned unchanged by GetLocalizedActionName.
        /// </summary>
        public override string ActionName { get; } = "PowerBI Publish";

        /// <summary>
        /// Sets the base-class capability flags; the step talks to SQL Server directly in
        /// VerifyRowLevelSecurityLookupIsFilled, not only through the Power BI API.
        /// </summary>
        public PowerBiPublishAction(Common.ModelController modelController) : base(modelController)
        {
            SupportExecute = true;
            RequiresDirectDatabaseAccess = true;
        }

        public override string GetLocalizedActionName() => ActionName;

        /// <summary>
        /// Extends the base parameter list with every setting this action reads. The names here
        /// must match the strings passed to GetParameterValue in ProcessInternal and
        /// WriteRefreshSchedule, because lookups are by name. The RefreshTimes and RefreshTimeZone
        /// defaults match the fallbacks WriteRefreshSchedule uses when those values are blank, and
        /// the threshold defaults are decimal fractions kept as text.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            List<ParameterInfo> parameters = base.GetParameters();
            parameters.AddRange([
                new() { ParameterName = "PowerBiTenantId", ParameterValue = "", SupportOverwrite = false },
                new() { ParameterName = "PowerBiClientId", ParameterValue = "", SupportOverwrite = false },
                new() { ParameterName = "PowerBiClientSecret", ParameterValue = "", SupportOverwrite = false },
                new() { ParameterName = "PowerBiWorkspaceName", ParameterValue = "MisaviaBI - <TenantName> <OrganizationalUnit>" },
                new() { ParameterName = "PowerBiWorkspaceAdminUser", ParameterValue = "" },
                new() { ParameterName = "PowerBiDatasetName", ParameterValue = "MisaviaBI" },
                new() { ParameterName = "AzureSqlConnectionString", ParameterValue = "", SupportOverwrite = false },
                new() { ParameterName = "PbixPath", ParameterValue = "" },
                new() { ParameterName = "PowerBiReportName", ParameterValue = "MisaviaBI" },
                new() { ParameterName = "HiddenPages", ParameterValue = "" },
                new() { ParameterName = "ServerParameterName", ParameterValue = "ServerName" },
                new() { ParameterName = "DatabaseParameterName", ParameterValue = "DatabaseName" },
                new() { ParameterName = "LoadAllDataParameterName", ParameterValue = "LoadAllData" },
                new() { ParameterName = "MisaviaDomainParameterName", ParameterValue = "MisaviaDomain" },
                new() { ParameterName = "MisaviaDomain", ParameterValue = "" },
                new() { ParameterName = "PowerBiCapacityId", ParameterValue = "" },
                new() { ParameterName = "RefreshAfterPublish", ParameterValue = "false" },
                new() { ParameterName = "SetRefreshSchedule", ParameterValue = "false" },
                new() { ParameterName = "RefreshTimes", ParameterValue = "05:00" },
                new() { ParameterName = "RefreshTimeZone", ParameterValue = "Romance Standard Time" },
                new() { ParameterName = "ForcePublish", ParameterValue = "false" },
                new() { ParameterName = "VerifyRowLevelSecurity", ParameterValue = "true" },
                new() { ParameterName = "ApplyReportThresholds", ParameterValue = "false" },
                new() { ParameterName = "IncludeDraftSalesOrdersInPipeline", ParameterValue = "false" },
                new() { ParameterName = "DgIGreenThreshold", ParameterValue = "0.40" },
                new() { ParameterName = "DgIYellowThreshold", ParameterValue = "0.30" },
                new() { ParameterName = "DgIIGreenThreshold", ParameterValue = "0.25" },
                new() { ParameterName = "DgIIYellowThreshold", ParameterValue = "0.15" },
                new() { ParameterName = "OverskudsgradGreenThreshold", ParameterValue = "0.08" },
                new() { ParameterName = "OverskudsgradYellowThreshold", ParameterValue = "0.03" }
            ]);
            // The caller receives the base parameters followed by the ones added above, in that
            // order.
            return parameters;
        }

        /// <summary>
        /// Runs the publish in a fixed order. Checks that only read settings or the database come
        /// first, so a run that is skipped or refused never touches Power BI. The Power BI calls
        /// then follow the sequence the service needs: import, take ownership, set parameters, bind
        /// credentials, schedule, refresh. An exception from any phase ends the run before the
        /// publish time is recorded.
        /// </summary>
        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            // Initialize common end job info
            base.ProcessInternal(cancellationToken);
            // All settings below come from the active step, so each step can publish to its own
            // workspace and database.
            StepSettings step = Model.Settings.ActiveStepSettings;

            string tenantId = step.GetParameterValue("PowerBiTenantId");
            string clientId = step.GetParameterValue("PowerBiClientId");
            // The null fallback to an empty string lets ValidateInputs report a missing secret by
            // name, instead of a null reaching the client factory.
            string clientSecret = PowerBiServiceClient.ResolveClientSecret(() => step.GetParameterValue("PowerBiClientSecret")) ?? "";
            string workspaceName = step.GetParameterValue("PowerBiWorkspaceName");
            string workspaceAdminUser = step.GetParameterValue("PowerBiWorkspaceAdminUser");
            string datasetName = step.GetParameterValue("PowerBiDatasetName");
            string connStr = step.GetParameterValue("AzureSqlConnectionString");
            string pbixPath = step.GetParameterValue("PbixPath");
            string reportName = step.GetParameterValue("PowerBiReportName");
            string serverParam = step.GetParameterValue("ServerParameterName");
            string dbParam = step.GetParameterValue("DatabaseParameterName");
            string loadParam = step.GetParameterValue("LoadAllDataParameterName");
            string domainParam = step.GetParameterValue("MisaviaDomainParameterName");
            string domain = step.GetParameterValue("MisaviaDomain");
            string capacityId = step.GetParameterValue("PowerBiCapacityId");
            // These three switches only change which optional phases run; ForcePublish bypasses
            // the unchanged-file skip below.
            bool refreshAfterPublish = step.GetBooleanParameterValue("RefreshAfterPublish");
            bool setSchedule = step.GetBooleanParameterValue("SetRefreshSchedule");
            bool forcePublish = step.GetBooleanParameterValue("ForcePublish");

            // Never null from here on, so both the stamp key and the page patcher get a string; an
            // empty value means no pages are hidden.
            string hiddenPages = step.GetParameterValue("HiddenPages") ?? "";

            // ValidateInputs has already written the error, so the step just ends with nothing
            // published.
            if (!ValidateInputs(tenantId, clientId, clientSecret, workspaceName, datasetName, connStr, pbixPath))
                return;

            // Up-to-date check: skip the publish when the PBIX's modification time matches the last
            // publish for this workspace, dataset and set of hidden pages.
            DateTime? pbixStamp = File.Exists(pbixPath) ? File.GetLastWriteTimeUtc(pbixPath) : null;
            // The hidden pages are part of the key, so changing HiddenPages alone forces a new
            // publish even when the file is unchanged. For example, workspace "W", dataset
            // "MisaviaBI" and no hidden pages give "W|MisaviaBI|pages:".
            string stampKey = $"{workspaceName}|{datasetName}|pages:{hiddenPages}";
            // All three conditions must hold to skip. ForcePublish wins, and a PBIX path that does
            // not exist yields no stamp, so the skip is not attempted and ImportPbix raises the
            // not-found error later.
            if (!forcePublish && pbixStamp.HasValue && PublishStateStore.IsUnchanged(stampKey, pbixStamp.Value))
            {
                // A skip is reported as a job result rather than an error, because nothing went
                // wrong.
                AddToJobResult(
                    $"PBIX '{Path.GetFileName(pbixPath)}' unchanged since last publish to " +
                    $"'{workspaceName}' / '{datasetName}' ({pbixStamp.Value:u}) — skipping. " +
                    $"Set ForcePublish=true to force.");
                // Returning here leaves the stored stamp as it was.
                return;
            }

            // A blank report name falls back to the dataset name, so with the defaults both are
            // the same text.
            if (reportName == null || reportName.Trim().Length == 0)
            {
                reportName = datasetName;
            }

            (string server, string database, string sqlUser, string sqlPassword) = ParseConnectionString(connStr);
            // A connection string without a data source or initial catalog cannot fill the server
            // and database mashup parameters, so the step stops with an error before anything is
            // published.
            if (string.IsNullOrWhiteSpace(server) || string.IsNullOrWhiteSpace(database))
            {
                Model.Errors.Add("Could not read server/database from AzureSqlConnectionString.");
                return;
            }

            // Publishing while the customer's dim_user_ou is empty doesn't fail anything — the report
            // simply comes up empty for every user. Refuse up front and say why.
            if (!(bool.TryParse(step.GetParameterValue("VerifyRowLevelSecurity"), out bool verifyRowLevelSecurity) && !verifyRowLevelSecurity))
            {
                // The helper has already added the error when it returns false.
                if (!VerifyRowLevelSecurityLookupIsFilled(connStr))
                    return;
            }
            else
            {
                AddToJobResult("Row-level security lookup not checked (VerifyRowLevelSecurity=false).");
            }

            // The six phases below each end with one ReportPhaseDone call, matching the count
            // passed here. The client is disposed when the method exits, including on an
            // exception.
            BeginStepProgress(6);
            using PowerBiServiceClient pbi = PowerBiServiceClient.Create(tenantId, clientId, clientSecret, cancellationToken);

            // Workspace creation, admin grant and capacity assignment all happen inside this one
            // phase.
            Guid workspaceId = EnsureWorkspace(pbi, workspaceName, capacityId, workspaceAdminUser, cancellationToken);
            ReportPhaseDone();

            // Publish a copy of the PBIX with the hidden pages applied (the original when no copy
            // was made); the copy is removed afterwards.
            string patchedPath = PbixPageVisibilityPatcher.CreatePatchedCopy(pbixPath, hiddenPages, AddToJobResult);
            // Assigned only inside the try; if the import throws, the exception leaves the method
            // after the finally block runs.
            string datasetId;
            try
            {
                // A null patchedPath means the patcher made no copy, so the original file is
                // imported.
                datasetId = ImportPbix(pbi, workspaceId, patchedPath ?? pbixPath, datasetName, reportName, cancellationToken);
            }
            finally
            {
                // Runs whether or not the import succeeded, so a temporary copy does not outlive a
                // failed upload; it is also called with null when no copy exists.
                PbixPageVisibilityPatcher.TryDelete(patchedPath);
            }
            ReportPhaseDone();

            // Take ownership of the imported dataset before its parameters and credentials are changed.
            AddToJobResult("Taking ownership of dataset...");
            // The later parameter and credential calls in this method all use the workspace and
            // dataset ids returned by the earlier phases.
            pbi.Client.Datasets.TakeOverInGroup(workspaceId, datasetId);
            ReportPhaseDone();

            // Server and database are always sent. For example, a data source of "host,1433" has
            // already been cut to "host" by ParseConnectionString.
            var parameters = new List<Microsoft.PowerBI.Api.Models.UpdateMashupParameterDetails>
            {
                new() { Name = serverParam, NewValue = server },
                new() { Name = dbParam, NewValue = database },
            };
            // The load-all flag is always forced to "true" when its parameter name is set; a blank
            // name leaves the PBIX value alone.
            if (!string.IsNullOrWhiteSpace(loadParam))
            {
                parameters.Add(new() { Name = loadParam, NewValue = "true" });
            }
            // The domain parameter needs both its name and a value; the value is trimmed before it
            // is sent.
            if (!string.IsNullOrWhiteSpace(domainParam) && !string.IsNullOrWhiteSpace(domain))
            {
                parameters.Add(new() { Name = domainParam, NewValue = domain.Trim() });
            }
            // Per-customer KPI thresholds (Dg I / Dg II / Overskudsgrad). Only overridden when
            // ApplyReportThresholds is on and a value is set; otherwise the PBIX-embedded defaults
            // stay untouched. The green and yellow thresholds go to separate parameters
            // (DgIGroenTaerskel / DgIGulTaerskel, …); a ',' decimal separator becomes '.' so a
            // da-DK value never ships "0,5" into the M code.
            if (step.GetBooleanParameterValue("ApplyReportThresholds"))
            {
                (string stepParam, string pqParam)[] thresholds =
                [
                    ("DgIGreenThreshold", "DgIGroenTaerskel"),
                    ("DgIYellowThreshold", "DgIGulTaerskel"),
                    ("DgIIGreenThreshold", "DgIIGroenTaerskel"),
                    ("DgIIYellowThreshold", "DgIIGulTaerskel"),
                    ("OverskudsgradGreenThreshold", "OverskudsgradGroenTaerskel"),
                    ("OverskudsgradYellowThreshold", "OverskudsgradGulTaerskel")
                ];
                // Collects the name=value pairs that were actually sent, so the job result lists
                // only overridden thresholds.
                var applied = new List<string>();
                // Each tuple maps a step setting name to the Power Query parameter it feeds.
                foreach ((string stepParam, string pqParam) in thresholds)
                {
                    string raw = step.GetParameterValue(stepParam);
                    // A blank setting is skipped and keeps the PBIX default for that one
                    // threshold, while the others are still applied.
                    if (string.IsNullOrWhiteSpace(raw)) continue;
                    // For example, a setting of " 0,35 " becomes "0.35".
                    string value = raw.Trim().Replace(',', '.');
                    parameters.Add(new() { Name = pqParam, NewValue = value });
                    applied.Add($"{pqParam}={value}");
                }
                // Nothing is reported when every threshold setting was blank.
                if (applied.Any())
                    AddToJobResult("Setting KPI thresholds " + string.Join(", ", applied) + "...");
            }
            // The message names only server, database and the load flag; the domain and threshold
            // values are reported elsewhere or not at all.
            AddToJobResult($"Setting parameters {serverParam}={server}, {dbParam}={database}{(string.IsNullOrWhiteSpace(loadParam) ? "" : $", {loadParam}=true")}...");
            // This parameter name is fixed in code rather than configurable, and it is only sent
            // when the switch is on.
            if (step.GetBooleanParameterValue("IncludeDraftSalesOrdersInPipeline"))
            {
                parameters.Add(new() { Name = "IncludeDraftSalesOrdersInPipeline", NewValue = "true" });
                AddToJobResult("Including draft sales orders in pipeline/WIP (IncludeDraftSalesOrdersInPipeline=true)...");
            }
            // Every collected parameter goes out in a single request. The list always has at least
            // the server and database entries.
            pbi.Client.Datasets.UpdateParametersInGroup(workspaceId, datasetId,
                new Microsoft.PowerBI.Api.Models.UpdateMashupParametersRequest(parameters));
            ReportPhaseDone();

            // Skipped inside the helper when the connection string has no user or password.
            BindSqlCredentials(pbi, workspaceId, datasetId, sqlUser, sqlPassword, cancellationToken);
            ReportPhaseDone();

            // The schedule is written before any refresh is triggered, and it is not counted as a
            // separate phase.
            if (setSchedule)
                WriteRefreshSchedule(pbi, workspaceId, datasetId, step);

            // The refresh request is only submitted; the method does not wait for the refresh to
            // finish.
            if (refreshAfterPublish)
            {
                AddToJobResult("Triggering data refresh...");
                pbi.Client.Datasets.RefreshDatasetInGroup(workspaceId, datasetId,
                    new Microsoft.PowerBI.Api.Models.DatasetRefreshRequest
                    {
                        NotifyOption = Microsoft.PowerBI.Api.Models.NotifyOption.NoNotification
                    });
            }
            // Counted even when no refresh was triggered, so all six phases are always reported.
            ReportPhaseDone();

            // Reaching this line means every Power BI call above returned without an exception.
            AddToJobResult($"PowerBI publish complete — workspace '{workspaceName}', dataset '{datasetName}'.");

            // The artifact is up in the workspace — remember that, so an unchanged PBIX is skipped
            // next run. Only on a clean finish (failed publishes must retry, by design).
            if (pbixStamp.HasValue)
                PublishStateStore.Record(stampKey, pbixStamp.Value);
        }

        /// <summary>
        /// Returns the id of the PowerBI workspace to publish into: the existing one with the given
        /// name, or a newly created one (optionally granting an admin user and assigning a
        /// PowerBI Premium capacity).
        /// </summary>
        private Guid EnsureWorkspace(PowerBiServiceClient pbi, string workspaceName, string capacityId, string adminUser, CancellationToken cancellationToken)
        {
            // Looks up an existing workspace by name first, so repeated runs reuse the same
            // workspace instead of creating duplicates.
            Microsoft.PowerBI.Api.Models.Group workspace = pbi.FindWorkspace(workspaceName);
            if (workspace == null)
            {
                // Creation failures are rethrown with the HTTP status code and response body,
                // because the bare client exception does not show the service's reason.
                AddToJobResult($"Creating workspace '{workspaceName}'...");
                try
                {
                    workspace = pbi.Client.Groups.CreateGroup(new Microsoft.PowerBI.Api.Models.GroupCreationRequest(workspaceName));
                }
                catch (Microsoft.Rest.HttpOperationException ex)
                {
                    HttpStatusCode? status = ex.Response?.StatusCode;
                    string content = ex.Response?.Content;
                    throw new InvalidOperationException($"Creating workspace '{workspaceName}' failed ({(int?)status} {status}): {content}", ex);
                }
            }
            else
            {
                AddToJobResult($"Using existing workspace '{workspaceName}'.");
            }
            // From here the id is used the same way for both found and created workspaces.
            Guid workspaceId = workspace.Id;

            // The same value is used as both identifier and email address, so it is expected to be
            // a user principal name.
            if (!string.IsNullOrWhiteSpace(adminUser))
            {
                try
                {
                    pbi.Client.Groups.AddGroupUser(workspaceId, new Microsoft.PowerBI.Api.Models.GroupUser
                    {
                        Identifier = adminUser,
                        EmailAddress = adminUser,
                        GroupUserAccessRight = Microsoft.PowerBI.Api.Models.GroupUserAccessRight.Admin,
                        PrincipalType = Microsoft.PowerBI.Api.Models.PrincipalType.User
                    });
                    AddToJobResult($"Granted {adminUser} Admin on the workspace.");
                }
                catch (Exception ex)
                {
                    // Any failure while granting is reported and swallowed, so an existing
                    // membership or an unknown user does not stop the publish.
                    AddToJobResult($"Could not grant {adminUser} Admin (may already have access): {ex.Message}");
                }
            }

            // A capacity id that is blank or not a valid GUID is ignored without a message, and
            // the workspace keeps its current capacity.
            if (!string.IsNullOrWhiteSpace(capacityId) && Guid.TryParse(capacityId, out Guid capacity))
            {
                AddToJobResult($"Assigning workspace to capacity {capacity}...");
                pbi.Client.Groups.AssignToCapacity(workspaceId, new Microsoft.PowerBI.Api.Models.AssignToCapacityRequest(capacity));
            }

            return workspaceId;
        }

        /// <summary>Imports the PBIX (CreateOrOverwrite) and returns the dataset id of the import.</summary>
        private string ImportPbix(PowerBiServiceClient pbi, Guid workspaceId, string pbixPath, string datasetName, string reportName, CancellationToken cancellationToken)
        {
            // Checked here because the path may be either the original PBIX or a patched copy.
            if (!File.Exists(pbixPath))
            {
                throw new FileNotFoundException($"PBIX artifact not found: {pbixPath}");
            }

            // CreateOrOverwrite replaces a report and dataset of the same name in the workspace
            // instead of failing on the conflict.
            AddToJobResult($"Importing {Path.GetFileName(pbixPath)} (CreateOrOverwrite)...");
            // The stream stays open until the method returns, after the whole import has been
            // polled.
            using (FileStream stream = File.OpenRead(pbixPath))
            {
                Microsoft.PowerBI.Api.Models.Import import;
                try
                {
                    import = pbi.Client.Imports.PostImportWithFileInGroup(
                        workspaceId,
                        stream,
                        reportName,
                        (Microsoft.PowerBI.Api.Models.ImportConflictHandlerMode)"CreateOrOverwrite");
                }
                catch (Microsoft.Rest.HttpOperationException ex)
                {
                    // The service's response body is preferred in the message, because it carries
                    // the rejection reason; the client message is used when there is no body.
                    throw new Exception($"Power BI rejected the import of '{reportName}': {ex.Response?.Content ?? ex.Message}", ex);
                }

                Guid importId = import.Id;
                // Polls until the import reports Succeeded. Failed and cancellation are the only
                // ways out of the loop before that, since there is no attempt limit.
                while (!string.Equals(import.ImportState, "Succeeded", StringComparison.OrdinalIgnoreCase))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (string.Equals(import.ImportState, "Failed", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Exception($"Power BI import failed for '{reportName}' (importId {importId}) — open the workspace in the Power BI service for the detailed error. Often transient (a refresh was still running when the overwrite started); a retry usually succeeds.");
                    }
                    // Blocks the job thread for two seconds between status requests.
                    Thread.Sleep(2000);
                    import = pbi.Client.Imports.GetImportInGroup(workspaceId, importId);
                }

                // Only the first dataset of the import is used; its id is what the later phases
                // configure.
                Microsoft.PowerBI.Api.Models.Dataset dataset = import.Datasets?.FirstOrDefault();
                if (dataset == null)
                {
                    throw new Exception($"Import succeeded but returned no dataset.");
                }
                AddToJobResult($"Imported dataset '{dataset.Name}' ({dataset.Id}).");
                return dataset.Id;
            }
        }

        /// <summary>
        /// Sends the SQL user and password from the connection string as basic credentials to every
        /// SQL datasource of the dataset that has both a gateway id and a datasource id.
        /// </summary>
        private void BindSqlCredentials(PowerBiServiceClient pbi, Guid workspaceId, string datasetId, string sqlUser, string sqlPassword, CancellationToken cancellationToken)
        {
            // Both values are needed; with either one blank, the dataset keeps whatever
            // credentials it already had.
            if (string.IsNullOrWhiteSpace(sqlUser) || string.IsNullOrWhiteSpace(sqlPassword))
            {
                AddToJobResult("No SQL user/password in connection string — skipping credential binding.");
                return;
            }

            // Only datasources whose type is "Sql", compared case-insensitively, are bound; other
            // source types are left alone.
            var datasources = pbi.Client.Datasets.GetDatasourcesInGroup(workspaceId, datasetId).Value
                .Where(it => string.Equals(it.DatasourceType, "Sql", StringComparison.OrdinalIgnoreCase)).ToList();
            if (datasources.IsEmpty())
            {
                AddToJobResult("No SQL datasource found on the dataset — skipping credential binding.");
                return;
            }

            foreach (var ds in datasources)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Datasources without these ids cannot be addressed by UpdateDatasource, so they
                // are skipped without a message.
                if (ds.GatewayId == null || ds.DatasourceId == null)
                {
                    continue;
                }
                // A new credential object is built for each datasource, with the same user and
                // password.
                var basic = new Microsoft.PowerBI.Api.Models.Credentials.BasicCredentials(sqlUser, sqlPassword);
                Microsoft.PowerBI.Api.Models.CredentialDetails details;
                try
                {
                    // When the gateway can be read, its public key encrypts the credentials before
                    // they are sent.
                    var gateway = pbi.Client.Gateways.GetGateway(ds.GatewayId.Value);
                    var encryptor = new Microsoft.PowerBI.Api.Extensions.AsymmetricKeyEncryptor(gateway.PublicKey);
                    details = new Microsoft.PowerBI.Api.Models.CredentialDetails(
                        basic, Microsoft.PowerBI.Api.Models.PrivacyLevel.Organizational, Microsoft.PowerBI.Api.Models.EncryptedConnection.Encrypted, encryptor)
                    {
                        UseEndUserOAuth2Credentials = false
                    };
                }
                catch (Microsoft.Rest.HttpOperationException ex) when (ex.Response?.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    // Direct refresh (no on-prem gateway) — AAD service principal can't see/get
                    // gateways; PowerBI handles unencrypted credentials for this connection type.
                    details = new Microsoft.PowerBI.Api.Models.CredentialDetails(
                        basic, Microsoft.PowerBI.Api.Models.PrivacyLevel.Organizational, Microsoft.PowerBI.Api.Models.EncryptedConnection.Encrypted, null)
                    {
                        UseEndUserOAuth2Credentials = false
                    };
                }

                // Uses the same gateway id and datasource id in both the encrypted and the
                // unencrypted case.
                pbi.Client.Gateways.UpdateDatasource(ds.GatewayId.Value, ds.DatasourceId.Value,
                    new Microsoft.PowerBI.Api.Models.UpdateDatasourceRequest(details));
                AddToJobResult($"Bound SQL credentials for datasource {ds.DatasourceId.Value}.");
            }
        }

        /// <summary>
        /// Writes a daily refresh schedule from the RefreshTimes and RefreshTimeZone settings.
        /// </summary>
        private void WriteRefreshSchedule(PowerBiServiceClient pbi, Guid workspaceId, string datasetId, StepSettings step)
        {
            // Splits on commas and drops blanks. For example, "06:00, ,18:00" gives ["06:00",
            // "18:00"].
            var times = step.GetParameterValue("RefreshTimes").Split(',')
                .Select(it => it.Trim()).Where(it => !string.IsNullOrWhiteSpace(it)).ToList();
            // An empty list would leave the schedule with no refresh time, so the default time is
            // used instead.
            if (times.IsEmpty())
            {
                times = new List<string> { "05:00" };
            }
            string timeZone = step.GetParameterValue("RefreshTimeZone");
            // The time zone is a Windows time-zone id string; a blank value falls back to the same
            // default as GetParameters.
            if (string.IsNullOrWhiteSpace(timeZone))
            {
                timeZone = "Romance Standard Time";
            }

            // Daily schedule — all seven days of the week. RefreshTimes (the time-of-day) is the
            // configurable part of it.
            var days = new List<Microsoft.PowerBI.Api.Models.Days?>
            {
                Microsoft.PowerBI.Api.Models.Days.Monday,
                Microsoft.PowerBI.Api.Models.Days.Tuesday,
                Microsoft.PowerBI.Api.Models.Days.Wednesday,
                Microsoft.PowerBI.Api.Models.Days.Thursday,
                Microsoft.PowerBI.Api.Models.Days.Friday,
                Microsoft.PowerBI.Api.Models.Days.Saturday,
                Microsoft.PowerBI.Api.Models.Days.Sunday
            };

            // Notifications are turned off, and the schedule is enabled whenever this method runs.
            AddToJobResult($"Setting refresh schedule: {times.AsJoinedString()} ({timeZone})...");
            pbi.Client.Datasets.UpdateRefreshScheduleInGroup(workspaceId, datasetId, new Microsoft.PowerBI.Api.Models.RefreshScheduleRequest(
                new Microsoft.PowerBI.Api.Models.RefreshSchedule
                {
                    Enabled = true,
                    Days = days,
                    Times = times,
                    LocalTimeZoneId = timeZone,
                    NotifyOption = Microsoft.PowerBI.Api.Models.ScheduleNotifyOption.NoNotification
                }));
        }

        /// <summary>
        /// The MisaviaBI model resolves the report's current user to organizational units through
        /// <c>dim_user_ou</c> (filled from Misavia's own permissions). That table lives in the
        /// database itself, and it is not part of the PBIX. Before publishing, confirm that an
        /// existing table is populated — otherwise the published report returns no rows, and that
        /// looks like a broken report rather than a preparation step that was skipped.
        /// </summary>
        private bool VerifyRowLevelSecurityLookupIsFilled(string connStr)
        {
            // Only SqlException is caught here; other exceptions leave the method.
            try
            {
                using SqlConnection conn = new(connStr);
                // Opens a separate connection with the same connection string as the Power BI
                // dataset, so the check reads the database the report will use.
                conn.Open();

                using SqlCommand cmd = new("IF OBJECT_ID('dbo.dim_user_ou', 'U') IS NULL SELECT -1 ELSE SELECT COUNT(*) FROM dbo.dim_user_ou", conn);
                // Allows up to 60 seconds for the count on a large table.
                cmd.CommandTimeout = 60;
                // The query returns -1 when dbo.dim_user_ou does not exist, and otherwise the row
                // count.
                int count = Convert.ToInt32(cmd.ExecuteScalar());

                // A missing table passes the check without a message; only an existing but empty
                // table blocks the publish.
                if (count < 0)
                {
                    return true;
                }

                if (count == 0)
                {
                    // The database name is read again here only to name it in the error.
                    string database = new SqlConnectionStringBuilder(connStr).InitialCatalog;
                    Model.Errors.Add(
                        $"dim_user_ou is empty in '{database}'. The report's row-level security resolves the " +
                        $"logged-in user to organizational units through that table, so publishing now would give " +
                        $"every user of this customer an empty report. Run the PowerBI sync step for this value set " +
                        $"first — it fills dim_user_ou from Misavia's own permissions — and then publish.");
                    // Returning false stops ProcessInternal before any Power BI call.
                    return false;
                }

                // For example, a count of 120 is reported as 120 pairs and the publish goes ahead.
                AddToJobResult($"Row-level security lookup is in place: dim_user_ou holds {count} user/organizational-unit pairs.");
                return true;
            }
            catch (SqlException ex)
            {
                // Don't block the publish on an inconclusive check (e.g. connectivity from here) —
                // say what couldn't be verified so a false negative is explained, not mysterious.
                AddToJobResult($"Could not verify dim_user_ou (row-level security lookup): {ex.Message}. " +
                               $"Publishing anyway — if the report comes up empty for users, run the PowerBI sync step and publish again.");
                // An inconclusive check counts as passed.
                return true;
            }
        }

        /// <summary>
        /// Splits the connection string into the pieces the dataset needs: host, database and SQL
        /// login.
        /// </summary>
        private static (string server, string database, string sqlUser, string sqlPassword) ParseConnectionString(string connStr)
        {
            var builder = new SqlConnectionStringBuilder(connStr);
            string server = builder.DataSource;
            // Removes a port after a comma. For example, "host,1433" becomes "host", and a data
            // source with no comma is returned as is.
            int comma = server.IndexOf(',');
            if (comma >= 0)
            {
                server = server.Substring(0, comma);
            }
            // UserID and Password are empty when the connection string has none, which
            // BindSqlCredentials treats as no login to bind.
            return (server, builder.InitialCatalog, builder.UserID, builder.Password);
        }

        /// <summary>
        /// Checks the settings this step cannot work without and reports *all* the missing ones at
        /// once — as an error, so a step that did nothing is not mistaken for a successful run.
        /// </summary>
        private bool ValidateInputs(string tenantId, string clientId, string clientSecret,
            string workspaceName, string datasetName, string connStr, string pbixPath)
        {
            // Collects the names of every blank setting, so one run reports all gaps instead of
            // only the first.
            var missing = new List<string>();
            // Treats null, empty and whitespace-only values as missing.
            void Require(string value, string name) { if (string.IsNullOrWhiteSpace(value)) missing.Add(name); }

            Require(tenantId, "PowerBiTenantId");
            Require(clientId, "PowerBiClientId");
            Require(clientSecret, "PowerBiClientSecret");
            Require(workspaceName, "PowerBiWorkspaceName");
            Require(datasetName, "PowerBiDatasetName");
            Require(connStr, "AzureSqlConnectionString");
            Require(pbixPath, "PbixPath");

            if (missing.IsEmpty())
            {
                return true;
            }

            // The same message goes to the job result and to Model.Errors, so the run is visible
            // as failed as well as logged.
            string message = "Step did not run — nothing was published. Missing settings: " +
                             missing.AsJoinedString() + ".";
            AddToJobResult(message);
            Model.Errors.Add(message);
            return false;
        }
    }
}
