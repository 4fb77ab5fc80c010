/*
 * Starts a DMR import through the import service client, then polls the service for the most
 * recently started import until it leaves InProgress. It ends normally on any other status, throws
 * on Failed, on cancellation, or after the 12-hour limit. Initialize resolves the client, so it
 * has to run before ProcessInternal.
 */
using Qualara.Dmr.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.DmrImportAction
{
    public class DmrImportAction : Qualara.SyncTool.Actions.BaseClasses.BaseExecuteAction
    {
        /// <summary>
        /// Together with PollingIntervalSeconds, this sets the poll budget that is computed in
        /// ProcessInternal.
        /// </summary>
        private const double TimeoutHours = 12;
        private const int PollingIntervalSeconds = 30;

        private IDmrImportApiServiceClient _dmrImportApiServiceClient;

        public DmrImportAction(Qualara.SyncTool.Common.ModelController modelController)
            : base(modelController)
        {
        }

        public override string ActionName => "DMR import";

        public override string GetLocalizedActionName()
        {
            return Qualara.SyncTool.Properties.Resource.ActionDmrImport;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _dmrImportApiServiceClient = AppContainer.Resolve<IDmrImportApiServiceClient>();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            _dmrImportApiServiceClient.EnqueueDmrImport(new EnqueueDmrImportCommand()).EnsureSuccess();
            AddToJobResult("DMR import triggered, waiting for completion...");

            // 12 hours × 3600 / 30 seconds gives 1440 polls, so the timeout is counted in polls
            // and not measured by a clock.
            int maxPollCount = (int)(TimeoutHours * 3600 / PollingIntervalSeconds);
            for (int pollNumber = 0; pollNumber < maxPollCount; pollNumber++)
            {
                // This is checked before each wait. A cancellation that cuts a wait short is only
                // seen here on the next pass, after one more status query.
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException("DMR import was cancelled.");
                }

                // WaitOne returns early when the token is cancelled, so cancelling does not have
                // to sit out the full 30 seconds.
                cancellationToken.WaitHandle.WaitOne(PollingIntervalSeconds * 1000);

                // Only one entry is asked for, sorted by StartedAt descending, so the result is
                // the newest import.
                GetDmrImportRequisitionsRequest latestResultRequest = new GetDmrImportRequisitionsRequest
                {
                    Offset = 0,
                    Count = 1,
                    IncludeOverallEntryCount = true,
                    SortInfo = new List<DmrImportOperationSortInfo>
                    {
                        new DmrImportOperationSortInfo
                        {
                            Property = DmrImportOperationSortProperty.StartedAt,
                            SortDirection = Qualara.Core.Contract.Api.SortDirection.Descending
                        }
                    }
                };

                // FirstOrDefault gives null when the service lists no imports yet, and that case
                // just keeps polling.
                DmrImportRequisition latestRequisition = _dmrImportApiServiceClient.GetDmrImportRequisitions(latestResultRequest).UnwrapValue().Entries.FirstOrDefault();

                if (latestRequisition != null && latestRequisition.Status != DmrImportState.InProgress)
                {
                    AddToJobResult($"DMR import completed — Status: {latestRequisition.Status}, File: {latestRequisition.FileName}, Records: {latestRequisition.TotalRecords}, Errors: {latestRequisition.ErrorCount}" +
                        (string.IsNullOrWhiteSpace(latestRequisition.ErrorDetails) ? "" : " — " + latestRequisition.ErrorDetails));

                    // Any finished status other than Failed falls through to the return and counts
                    // as success.
                    if (latestRequisition.Status == DmrImportState.Failed)
                    {
                        throw new Exception(
                            $"DMR import failed: {latestRequisition.FileName} — " +
                            (string.IsNullOrWhiteSpace(latestRequisition.ErrorDetails)
                                ? $"{latestRequisition.ErrorCount} errors out of {latestRequisition.TotalRecords} records."
                                : latestRequisition.ErrorDetails));
                    }

                    return;
                }
            }

            // This is reached only after all 1440 polls still found no finished import.
            throw new TimeoutException($"DMR import did not complete within {TimeoutHours} hours.");
        }
    }
}
