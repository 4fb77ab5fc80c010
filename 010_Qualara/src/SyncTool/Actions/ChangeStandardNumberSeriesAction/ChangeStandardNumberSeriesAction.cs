/*
 * Changes the start, end and current number of one number series, driven by step parameters.
 * ProcessInternal checks the parameters, reads the series list and works out the final range from
 * the requested values or the series' existing ones. TryApplyCurrentNumber then moves the current
 * value, or confirms that a reset is allowed, before the final range is written. Each failed check
 * adds a model error and returns before any update is sent. The series is read before and after
 * the writes so the job result shows both states.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;


namespace Qualara.SyncTool.Actions.ChangeStandardNumberSeriesAction
{
    public class ChangeStandardNumberSeriesAction : BaseExecuteAction
    {
        /// <summary>
        /// Resolved in Initialize, which has to run before ProcessInternal uses it.
        /// </summary>
        private IFinancialNumberSeriesApiServiceClient _numberSeriesApi;

        public override string ActionName { get; } = "Change standard number series";

        public ChangeStandardNumberSeriesAction(ModelController modelController) : base(modelController) { }

        public override List<ParameterInfo> GetParameters()
        {
            // Appends this action's parameters to the base list. AllowResetCurrentNumber defaults
            // to false, so a current value that would be reset is rejected unless the step opts
            // in.
            List<ParameterInfo> parameters = base.GetParameters();
            parameters.AddRange(new List<ParameterInfo>()
            {
                new ParameterInfo() { ParameterName = "NumberSeriesSystemName", IsBasic = true, SortOrder = 1 },
                new ParameterInfo() { ParameterName = "StartNumber", IsBasic = true, SortOrder = 2 },
                new ParameterInfo() { ParameterName = "EndNumber", IsBasic = true, SortOrder = 3 },
                new ParameterInfo() { ParameterName = "CurrentNumber", IsBasic = true, SortOrder = 4 },
                new ParameterInfo() { ParameterName = "AllowResetCurrentNumber", ParameterValue = "false", ParameterType = ParameterType.Boolean, IsBasic = true, SortOrder = 5 }
            });
            return parameters;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _numberSeriesApi = ((IQualaraAppContainer)AppContainer).Resolve<IFinancialNumberSeriesApiServiceClient>();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            StepSettings step = Model.Settings.ActiveStepSettings;

            // Trimmed so that surrounding spaces do not break the case-insensitive name match
            // below.
            string systemName = step.GetParameterValue("NumberSeriesSystemName")?.Trim();
            if (string.IsNullOrWhiteSpace(systemName))
            {
                Model.AddError(string.Format(Properties.Resource.ErrNumberSeriesSystemNameRequired, "NumberSeriesSystemName"));
                return;
            }

            // Stops at the first value that cannot be parsed. TryReadOptionalInt has already added
            // the error, so only a return is needed here.
            if (!TryReadOptionalInt(step, "StartNumber", out int? requestedStart)
                || !TryReadOptionalInt(step, "EndNumber", out int? requestedEnd)
                || !TryReadOptionalInt(step, "CurrentNumber", out int? requestedCurrent))
            {
                return;
            }

            // With no number given there is nothing to write, so this is reported as a status and
            // not as an error.
            if (requestedStart == null && requestedEnd == null && requestedCurrent == null)
            {
                AddToJobResult(Properties.Resource.StatusNumberSeriesNothingRequested);
                return;
            }

            ListInheritanceRecordModel<NumberSeriesEntity> listResult = ReadNumberSeries();
            NumberSeriesEntity series = listResult.Items.FirstOrDefault(it => string.Equals(it.SystemName, systemName, StringComparison.OrdinalIgnoreCase));
            if (series == null)
            {
                // Lists the available names alphabetically and comma-separated, to help correct a
                // mistyped name.
                string available = listResult.Items.OrderBy(it => it.SystemName).Select(it => it.SystemName).AsJoinedString(null, ", ");
                Model.AddError(string.Format(Properties.Resource.ErrNumberSeriesNotFound, systemName, available));
                return;
            }

            // Inherited rows cannot be edited at an organizational unit below the level where they are defined.
            if (listResult.InheritanceRecordKind == Core.Contract.Api.OrganizationalUnits.InheritanceRecordKind.InheritsValue)
            {
                Model.AddError(string.Format(Properties.Resource.ErrNumberSeriesInheritedLevel, systemName, listResult.OrganizationalUnitId));
                return;
            }

            // The update writes start and end number together, so resolve the final range first.
            int targetStart = requestedStart ?? series.StartNumber;
            // Missing values fall back to the series' own values. For example, StartNumber 100
            // with no EndNumber on a series ending at 999 gives the range 100–999.
            int? targetEnd = requestedEnd ?? series.EndNumber;
            // An end equal to the start is rejected too. A null end means there is no upper bound,
            // so the check is skipped.
            if (targetEnd != null && targetEnd.Value <= targetStart)
            {
                Model.AddError(string.Format(Properties.Resource.ErrNumberSeriesEndBeforeStart, systemName, targetStart, targetEnd.Value));
                return;
            }

            AddToJobResult(string.Format(Properties.Resource.StatusNumberSeriesBefore, systemName, listResult.OrganizationalUnitId, series.StartNumber, FormatEndNumber(series.EndNumber), series.CurrentValue));

            // Runs before the final range update because moving the current value writes temporary
            // ranges, which the final update then replaces.
            if (!TryApplyCurrentNumber(series, listResult.OrganizationalUnitId, systemName, requestedCurrent, targetStart, targetEnd, step))
            {
                return;
            }

            // Uses the organizational unit where the list was resolved, not the session value,
            // which can be 0.
            UpdateRange(series.Id, listResult.OrganizationalUnitId, targetStart, targetEnd.ToOptional());
            ReportResultingState(systemName, series.Id);
        }

        private ListInheritanceRecordModel<NumberSeriesEntity> ReadNumberSeries()
        {
            // A session unit of 0 is sent as an absent organizational unit, not as id 0.
            int organizationalUnitId = ActiveSessionInfo.OrganizationalUnitId;
            return _numberSeriesApi
                .GetNumberSeriesEntitiesByOrganizationalUnit(new GetNumberSeriesEntitiesByOrganizationalUnitRequest { OrganizationalUnitId = organizationalUnitId == 0 ? null : organizationalUnitId.ToOptional() })
                .UnwrapGetResultValue();
        }

        // Anchors the range at the requested current number; the caller writes the final range afterwards.
        private bool TryApplyCurrentNumber(NumberSeriesEntity series, int organizationalUnitId, string systemName, int? requestedCurrent, int targetStart, int? targetEnd, StepSettings step)
        {
            // When no move is requested, only check that the final range keeps the current value
            // or that a reset is allowed.
            if (requestedCurrent == null)
            {
                return GuardAgainstCurrentNumberReset(series, systemName, targetStart, targetEnd, step);
            }

            int target = requestedCurrent.Value;
            if (target == series.CurrentValue)
            {
                return GuardAgainstCurrentNumberReset(series, systemName, targetStart, targetEnd, step);
            }

            // The target is checked against the final range, because that range is written last
            // and must contain it.
            if (!IsInRange(target, targetStart, targetEnd))
            {
                Model.AddError(string.Format(Properties.Resource.ErrNumberSeriesCurrentOutsideRange, target, systemName, targetStart, FormatEndNumber(targetEnd)));
                return false;
            }

            // The move leaves a temporary end of target + 1, so an explicit final end number is
            // needed to replace it.
            if (targetEnd == null)
            {
                Model.AddError(string.Format(Properties.Resource.ErrNumberSeriesCurrentNeedsEndNumber, systemName, "CurrentNumber", "EndNumber"));
                return false;
            }

            AddToJobResult(string.Format(Properties.Resource.StatusNumberSeriesCurrentHop, systemName, series.CurrentValue, target));

            // A current value of target + 1 already lies in target..target+1 and would not be
            // reset, so the range is first moved above it. For target 50 and current 51, the range
            // 52–53 resets the value to 52, and then 50–51 resets it to 50.
            if (series.CurrentValue == target + 1)
            {
                UpdateRange(series.Id, organizationalUnitId, target + 2, (target + 3).ToOptional());
            }

            // This puts any other current value outside the range, so it is reset to the start,
            // which is the target. For example, a current value of 10 with target 50 becomes 50.
            UpdateRange(series.Id, organizationalUnitId, target, (target + 1).ToOptional());
            return true;
        }

        // A current value outside the new range is reset to the start number, which must be allowed explicitly.
        private bool GuardAgainstCurrentNumberReset(NumberSeriesEntity series, string systemName, int targetStart, int? targetEnd, StepSettings step)
        {
            // A current value inside the final range, both bounds included, is kept, so no
            // permission is needed.
            if (IsInRange(series.CurrentValue, targetStart, targetEnd))
            {
                return true;
            }

            // The reset itself happens when the final range is written; here it is only reported.
            if (step.GetBooleanParameterValue("AllowResetCurrentNumber"))
            {
                AddToJobResult(string.Format(Properties.Resource.StatusNumberSeriesCurrentWillReset, systemName, series.CurrentValue, targetStart));
                return true;
            }

            Model.AddError(string.Format(Properties.Resource.ErrNumberSeriesCurrentWouldReset, systemName, series.CurrentValue, targetStart, FormatEndNumber(targetEnd), "AllowResetCurrentNumber"));
            return false;
        }

        private void UpdateRange(int seriesId, int organizationalUnitId, int startNumber, Optional<int> endNumber)
        {
            // The start number is always sent and the end is passed through as given. The service
            // result is checked with EnsureSuccess and not returned.
            _numberSeriesApi.UpdateNumberSeries(new UpdateNumberSeriesCommand
            {
                EntityId = seriesId,
                OrganizationalUnitId = organizationalUnitId,
                StartNumber = startNumber.ToOptional(),
                EndNumber = endNumber
            }).EnsureSuccess();
        }

        private void ReportResultingState(string systemName, int seriesId)
        {
            ListInheritanceRecordModel<NumberSeriesEntity> listResult = ReadNumberSeries();
            // Looks the series up by id. If it is missing, the report is skipped without an error.
            NumberSeriesEntity series = listResult.Items.FirstOrDefault(it => it.Id == seriesId);
            if (series == null)
            {
                return;
            }

            AddToJobResult(string.Format(Properties.Resource.StatusNumberSeriesAfter, systemName, listResult.OrganizationalUnitId, series.StartNumber, FormatEndNumber(series.EndNumber), series.CurrentValue));
        }

        private bool TryReadOptionalInt(StepSettings step, string parameterName, out int? value)
        {
            value = null;

            // A blank or missing value counts as not requested and succeeds with null.
            string raw = step.GetParameterValue(parameterName)?.Trim();
            if (string.IsNullOrWhiteSpace(raw))
            {
                return true;
            }

            // Tries the current culture first and then the invariant culture, both allowing a sign
            // and group separators, so "1,000" parses as 1000 under the invariant culture. Values
            // outside the int range fail both attempts and are reported.
            if (!int.TryParse(raw, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out int parsed)
                && !int.TryParse(raw, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsed))
            {
                Model.AddError(string.Format(Properties.Resource.ErrNumberSeriesParameterNotANumber, parameterName, raw));
                return false;
            }

            value = parsed;
            return true;
        }

        private static bool IsInRange(int value, int startNumber, int? endNumber)
        {
            // Both bounds are inclusive, and a null end means unbounded: 5 is in range for start 1
            // and no end.
            return value >= startNumber && (endNumber == null || value <= endNumber.Value);
        }

        private static string FormatEndNumber(int? endNumber)
        {
            // A missing end is shown with the resource label instead of an empty value.
            return endNumber?.ToString(CultureInfo.CurrentCulture) ?? Properties.Resource.LabelNumberSeriesNoEndNumber;
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionChangeStandardNumberSeries;
        }
    }
}
