/*
 * Validates the step parameters, signs in to Danløn, has the planner turn time registrations into
 * pay part lines, reports them to the job result and sends them only when nothing blocks it.
 * Parameter reading stops at the first bad value, and that value's error has already been added to
 * the model. Sign-in first tries a refresh token stored under a key built from environment, tenant
 * and job definition, and otherwise runs an interactive login. Initialize must run before
 * ProcessInternal, because it creates the planner that ProcessInternal uses to plan and to send.
 */
using System.Globalization;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Extensions;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.Financial.Web.ServiceClients;
using Parameter = Qualara.SyncTool.Properties.Resource;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction
{
    /// <summary>
    /// Sends the company's time registrations to Danløn as pay parts.
    /// </summary>
    public class DanloenPayPartsAction : BaseExecuteAction
    {
        /// <summary>The loopback port Danløn redirects the authorization code back to.</summary>
        private const int DefaultRedirectPort = 53682;

        /// <summary>
        /// Created in Initialize and null until then.
        /// </summary>
        private DanloenPayPartsPlanner _planner;

        public override string ActionName { get; } = "Send hours to Danløn";

        public DanloenPayPartsAction(ModelController modelController)
            : base(modelController)
        {
        }

        public override List<ParameterInfo> GetParameters()
        {
            // The base action's parameters come first and the Danløn ones are added after them,
            // with SortOrder running from 1 to 15.
            List<ParameterInfo> list = base.GetParameters();
            list.AddRange(new List<ParameterInfo>
            {
                new ParameterInfo
                {
                    // The first twelve are basic; Reconnect, RedirectPort and UnitsScale are not.
                    // DryRun defaults to true, so a new job definition only reports until DryRun
                    // is switched off.
                    ParameterName = "DanloenEnvironment",
                    ParameterValue = "Demo",
                    IsBasic = true,
                    SortOrder = 1
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenClientId",
                    IsBasic = true,
                    SortOrder = 2
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenClientSecret",
                    IsBasic = true,
                    SortOrder = 3
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenPeriodFrom",
                    IsBasic = true,
                    SortOrder = 4
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenPeriodTo",
                    IsBasic = true,
                    SortOrder = 5
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenSearchTagType",
                    ParameterValue = DanloenSettings.DefaultSearchTagType,
                    IsBasic = true,
                    SortOrder = 6
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenPayPartMapping",
                    IsBasic = true,
                    SortOrder = 7
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenDefaultPayPartCode",
                    IsBasic = true,
                    SortOrder = 8
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenEmployeeMapping",
                    IsBasic = true,
                    SortOrder = 9
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenOnlyApproved",
                    ParameterValue = "true",
                    ParameterType = ParameterType.Boolean,
                    IsBasic = true,
                    SortOrder = 10
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenCorrectionDays",
                    ParameterValue = DanloenSettings.DefaultCorrectionDays.ToString(CultureInfo.InvariantCulture),
                    IsBasic = true,
                    SortOrder = 11
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenDryRun",
                    ParameterValue = "true",
                    ParameterType = ParameterType.Boolean,
                    IsBasic = true,
                    SortOrder = 12
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenReconnect",
                    ParameterValue = "false",
                    ParameterType = ParameterType.Boolean,
                    SortOrder = 13
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenRedirectPort",
                    ParameterValue = DefaultRedirectPort.ToString(CultureInfo.InvariantCulture),
                    SortOrder = 14
                },
                new ParameterInfo
                {
                    ParameterName = "DanloenUnitsScale",
                    ParameterValue = DanloenSettings.DefaultUnitsScale.ToString(CultureInfo.InvariantCulture),
                    SortOrder = 15
                }
            });

            return list;
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The planner gets the worklog, user and MyDay service clients, a search tag mapping
            // over the container and a DanloenLedger built on the event log client.
            _planner = new DanloenPayPartsPlanner(
                AppContainer.Resolve<ITaskWorklogApiServiceClient>(),
                AppContainer.Resolve<IUserApiServiceClient>(),
                AppContainer.Resolve<IMyDayApiServiceClient>(),
                new DanloenSearchTagMapping(AppContainer),
                new DanloenLedger(AppContainer.Resolve<IEventLogApiServiceClient>()));
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            StepSettings step = Model.Settings.ActiveStepSettings;

            // Environment may be null or blank; that value goes unchanged to DanloenEndpoints.For,
            // and the credential key in TryConnect turns a blank one into "Demo".
            string environment = step.GetParameterValue("DanloenEnvironment")?.Trim();
            string clientId = step.GetParameterValue("DanloenClientId")?.Trim();
            string clientSecret = step.GetParameterValue("DanloenClientSecret")?.Trim();

            // Client id and secret are checked one at a time, so the error names the first
            // parameter that is missing.
            if (string.IsNullOrWhiteSpace(clientId))
            {
                Model.AddError(string.Format(Text("DanloenErrMissingParameter"), "DanloenClientId"));
                return;
            }

            if (string.IsNullOrWhiteSpace(clientSecret))
            {
                Model.AddError(string.Format(Text("DanloenErrMissingParameter"), "DanloenClientSecret"));
                return;
            }

            // The || chain short-circuits, so reading stops at the first failure and only one
            // parameter error is reported per run. Each Try method adds its own error, so this
            // branch only returns.
            if (!TryReadPeriod(step, out DateTime periodFrom, out DateTime periodTo)
                || !TryReadPositiveInt(step, "DanloenRedirectPort", DefaultRedirectPort, out int port)
                || !TryReadPositiveInt(step, "DanloenUnitsScale", DanloenSettings.DefaultUnitsScale, out int unitsScale)
                || !TryReadPositiveInt(step, "DanloenCorrectionDays", DanloenSettings.DefaultCorrectionDays, out int correctionDays)
                || !TryReadMapping(step, "DanloenPayPartMapping", out Dictionary<string, string> payPartMapping)
                || !TryReadMapping(step, "DanloenEmployeeMapping", out Dictionary<string, string> employeeMapping))
            {
                return;
            }

            // These values replace the class defaults, so an empty DanloenSearchTagType or
            // DanloenDefaultPayPartCode gives an empty or null value here, not
            // DefaultSearchTagType.
            DanloenSettings settings = new DanloenSettings
            {
                SearchTagType = step.GetParameterValue("DanloenSearchTagType")?.Trim(),
                PayPartMapping = payPartMapping,
                DefaultPayPartCode = step.GetParameterValue("DanloenDefaultPayPartCode")?.Trim(),
                EmployeeMapping = employeeMapping,
                OnlyApproved = step.GetBooleanParameterValue("DanloenOnlyApproved"),
                CorrectionDays = correctionDays,
                UnitsScale = unitsScale
            };

            bool dryRun = step.GetBooleanParameterValue("DanloenDryRun");
            bool reconnect = step.GetBooleanParameterValue("DanloenReconnect");

            DanloenEndpoints endpoints = DanloenEndpoints.For(environment);
            DanloenClient danloen = new DanloenClient(endpoints, clientId, clientSecret);

            // TryConnect adds the error itself before it returns false.
            if (!TryConnect(danloen, endpoints, clientId, environment, port, reconnect, cancellationToken))
            {
                return;
            }

            // The plan is built in dry runs too. Its notes always reach the job result, and any
            // problem becomes a model error and ends the run before selection or sending.
            DanloenPlan plan = _planner.Plan(danloen, settings, periodFrom, periodTo, cancellationToken);
            AddToJobResult(string.Format(CultureInfo.CurrentCulture, Text("DanloenStatusPeriod"),
                plan.CompanyId, periodFrom, periodTo));

            foreach (string note in plan.Notes)
            {
                AddToJobResult(note);
            }

            if (plan.Problems.Count > 0)
            {
                foreach (DanloenProblem problem in plan.Problems)
                {
                    Model.AddError(problem.Message);
                }

                return;
            }

            // The run ends early only when the selected lines, the deferred lines and the open
            // batches are all empty. Open batches alone are enough to reach Send.
            DanloenSelection selection = plan.Select(null);

            if (selection.Lines.IsEmpty()
                && selection.Deferred.IsEmpty()
                && plan.OpenBatches.IsEmpty())
            {
                AddToJobResult(Text("DanloenStatusNothingToSend"));
                return;
            }

            // Both lists are reported before the dry run check, so a dry run shows the same
            // listing a real run would.
            ReportLines(plan, selection.Lines);
            ReportDeferredLines(plan, selection.Deferred);

            if (dryRun)
            {
                AddToJobResult(string.Format(Text("DanloenStatusDryRun"), "DanloenDryRun"));
                return;
            }

            // Send gets the organizational unit id and AddToJobResult as a callback for its
            // progress messages.
            _planner.Send(danloen, plan, selection, ActiveSessionInfo.OrganizationalUnitId,
                AddToJobResult, cancellationToken);
        }

        #region Connection

        /// <summary>
        /// Signs in to Danløn, reusing the refresh token stored for the job definition so an
        /// unattended run needs no login. A changed refresh token is written back.
        /// </summary>
        private bool TryConnect(DanloenClient danloen, DanloenEndpoints endpoints, string clientId,
            string environment, int port, bool reconnect, CancellationToken cancellationToken)
        {
            // With a blank environment, tenant T and definition D the key is
            // "SyncTool.Danloen.Demo.T.D". Each environment and job definition therefore keeps its
            // own token.
            string credentialKey = $"SyncTool.Danloen.{(string.IsNullOrWhiteSpace(environment) ? "Demo" : environment)}." +
                                   $"{ActiveSessionInfo.Tenant}.{Settings.DefinitionIdentifier}";

            // Reconnect skips the stored token and goes straight to the interactive login.
            if (!reconnect)
            {
                string storedRefreshToken = TryGetStoredRefreshToken(credentialKey);
                if (storedRefreshToken != null)
                {
                    try
                    {
                        DanloenTokens tokens = danloen.Refresh(storedRefreshToken, cancellationToken);
                        // The token is written back only when Danløn returns a new, non-null one,
                        // so the next run starts from the latest token.
                        if (tokens.RefreshToken != null && tokens.RefreshToken != storedRefreshToken)
                        {
                            CredentialManager.Save(credentialKey, tokens.RefreshToken);
                        }

                        danloen.UseAccessToken(tokens.AccessToken);
                        return true;
                    }
                    catch (DanloenRefreshTokenRejectedException ex)
                    {
                        // A rejected token falls through to the interactive connect below. Any
                        // other exception from Refresh is not caught here.
                        Model.Logger.Warn("[Danloen] Stored refresh token was rejected, a new connect is needed: " + ex.Message);
                    }
                }
            }

            // A non-interactive run cannot carry out the login, so it ends with the not-connected
            // error.
            if (!Environment.UserInteractive)
            {
                Model.AddError(Text("DanloenErrNotConnected"));
                return false;
            }

            AddToJobResult(Text("DanloenStatusConnecting"));

            // The flow waits on the loopback port for the authorization code, and the exchange
            // must use the same redirect URI the flow used.
            DanloenConnectFlow flow = new DanloenConnectFlow(endpoints, clientId, port);
            string code = flow.WaitForAuthorizationCode(cancellationToken);

            DanloenTokens exchanged = danloen.ExchangeCode(code, flow.RedirectUri, cancellationToken);
            string refreshToken = exchanged.RefreshToken;
            // Without a refresh token the next unattended run could not sign in, so this throws
            // instead of returning false.
            if (refreshToken == null)
            {
                throw new InvalidOperationException("Danløn returned no refresh token; the offline_access scope was not granted.");
            }

            CredentialManager.Save(credentialKey, refreshToken);
            danloen.UseAccessToken(exchanged.AccessToken);
            return true;
        }

        /// <summary>
        /// Returns the stored refresh token, or null when none is registered yet.
        /// </summary>
        private static string TryGetStoredRefreshToken(string credentialKey)
        {
            try
            {
                // An InvalidOperationException from the credential store counts as no stored
                // token.
                return CredentialManager.GetPassword(credentialKey);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        #endregion

        #region Reporting

        private void ReportDeferredLines(DanloenPlan plan, IReadOnlyList<DanloenPayPartLine> lines)
        {
            // Lines are ordered by employee name, then code. Deferred hours are shown unrounded
            // from TotalMinutes, so 150 minutes shows as 2.5.
            foreach (DanloenPayPartLine line in lines.OrderBy(it => plan.EmployeeName(it.EmployeeId)).ThenBy(it => it.Code))
            {
                AddToJobResult(string.Format(CultureInfo.CurrentCulture, Text("DanloenStatusLineDeferred"),
                    plan.EmployeeName(line.EmployeeId), line.Code, plan.CodeDescription(line.Code),
                    line.TotalMinutes / 60m));
            }
        }

        private void ReportLines(DanloenPlan plan, IReadOnlyList<DanloenPayPartLine> lines)
        {
            foreach (DanloenPayPartLine line in lines.OrderBy(it => plan.EmployeeName(it.EmployeeId)).ThenBy(it => it.Code))
            {
                // The hours shown are the rounded units divided back by the scale. For example,
                // 151 minutes at scale 100 gives 15100 / 60 = 251.67, which rounds to 252 and
                // shows as 2.52. Math.Round on decimal uses banker's rounding, so a tie like 250.5
                // becomes 250.
                string status = string.Format(CultureInfo.CurrentCulture, Text("DanloenStatusLine"),
                    plan.EmployeeName(line.EmployeeId), line.Code, plan.CodeDescription(line.Code),
                    line.Units(plan.UnitsScale) / (decimal)plan.UnitsScale);

                // The correction is appended only when it is nonzero. It is shown in unrounded
                // hours and can be negative.
                if (line.CorrectionMinutes != 0)
                {
                    status += " " + string.Format(CultureInfo.CurrentCulture, Text("DanloenStatusLineCorrection"),
                        line.CorrectionMinutes / 60m);
                }

                AddToJobResult(status);
            }
        }

        #endregion

        #region Parameter reading

        private bool TryReadPeriod(StepSettings step, out DateTime periodFrom, out DateTime periodTo)
        {
            string fromRaw = step.GetParameterValue("DanloenPeriodFrom")?.Trim();
            string toRaw = step.GetParameterValue("DanloenPeriodTo")?.Trim();

            // When both dates are blank the period is the whole previous calendar month, from its
            // first day to the day before the first of this month. AddMonths carries a January run
            // back into December of the previous year.
            if (string.IsNullOrWhiteSpace(fromRaw) && string.IsNullOrWhiteSpace(toRaw))
            {
                DateTime firstOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                periodFrom = firstOfThisMonth.AddMonths(-1);
                periodTo = firstOfThisMonth.AddDays(-1);
                return true;
            }

            // periodTo must be assigned before the chain, because the first parse may fail and
            // skip the second. If only one date is given, the blank one fails to parse and its
            // parameter is named in the error.
            periodTo = default;
            if (!TryParseDate("DanloenPeriodFrom", fromRaw, out periodFrom)
                || !TryParseDate("DanloenPeriodTo", toRaw, out periodTo))
            {
                return false;
            }

            // Equal dates pass, giving a one-day period.
            if (periodTo < periodFrom)
            {
                Model.AddError(string.Format(Text("DanloenErrInvalidParameter"), "DanloenPeriodTo", toRaw));
                return false;
            }

            return true;
        }

        private bool TryParseDate(string parameterName, string raw, out DateTime value)
        {
            // The current culture is tried first and the invariant culture second. .Date then
            // drops any time part, so the period is whole days.
            if (DateTime.TryParse(raw, CultureInfo.CurrentCulture, DateTimeStyles.None, out value)
                || DateTime.TryParse(raw, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                value = value.Date;
                return true;
            }

            Model.AddError(string.Format(Text("DanloenErrInvalidParameter"), parameterName, raw));
            return false;
        }

        private bool TryReadPositiveInt(StepSettings step, string parameterName, int defaultValue, out int value)
        {
            string raw = step.GetParameterValue(parameterName)?.Trim();
            // The default is set first, so a blank value returns it. A failed TryParse leaves 0 in
            // value, but the method then returns false, so callers stop.
            value = defaultValue;

            if (string.IsNullOrWhiteSpace(raw))
            {
                return true;
            }

            // Zero and negative numbers are rejected, as well as text that is not an integer.
            if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) && value > 0)
            {
                return true;
            }

            Model.AddError(string.Format(Text("DanloenErrInvalidParameter"), parameterName, raw));
            return false;
        }

        /// <summary>
        /// Reads mappings declared as <c>key=value; key=value</c>. The declarations are separated
        /// by <c>;</c>, <c>,</c> or new lines, so many pairs fit in one parameter.
        /// </summary>
        private bool TryReadMapping(StepSettings step, string parameterName, out Dictionary<string, string> mapping)
        {
            // Keys are compared case-insensitively. A blank parameter yields an empty mapping and
            // counts as success.
            mapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            string raw = step.GetParameterValue(parameterName);
            if (string.IsNullOrWhiteSpace(raw))
            {
                return true;
            }

            // For example, "Overtime=OT; Weekend = WE" gives two pairs. Because ';' and ','
            // separate pairs, neither can appear inside a key or value.
            foreach (string token in raw.Split(new char[] { ';', ',', '\r', '\n' },
                         StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                // Only the first '=' splits, so a value may contain '='. A pair with an empty side
                // fails the whole parameter, and a repeated key keeps its last value.
                string[] pair = token.Split('=', 2, StringSplitOptions.TrimEntries);
                if (pair.Length != 2 || pair[0].Length == 0 || pair[1].Length == 0)
                {
                    Model.AddError(string.Format(Text("DanloenErrInvalidParameter"), parameterName, token));
                    return false;
                }

                mapping[pair[0]] = pair[1];
            }

            return true;
        }

        #endregion

        /// <summary>
        /// A missing resource falls back to its name, so messages show the key instead of null.
        /// </summary>
        private static string Text(string name) => Parameter.ResourceManager.GetString(name, CultureInfo.CurrentUICulture) ?? name;

        public override string GetLocalizedActionName() => Text("ActionDanloenPayParts");
    }
}
