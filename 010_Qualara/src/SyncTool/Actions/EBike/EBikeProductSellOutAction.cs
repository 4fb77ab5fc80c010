/*
 * Reports eBike sell-out as a sync step. It adds a supplier identifier and a rerun date range to
 * the step parameters, and builds an EBikeInteractionProcessor wired to this step's model
 * controller and eBike settings. It then passes the processor's ReportSellOut method to
 * MarkRefreshTokenExpiredOnRejection.
 */
using Qualara.EBikeConnectClient.Http.Models;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using ParameterInfo = Qualara.SyncTool.Sync.BaseClasses.ParameterInfo;

namespace Qualara.SyncTool.Actions.EBike
{
    public class EBikeProductSellOutAction : BaseEBikeAction
    {
        public override string ActionName { get; } = "EBikeProductSellOutAction";

        public EBikeProductSellOutAction(ModelController modelController)
            : base(modelController)
        {
        }

        public override List<ParameterInfo> GetParameters()
        {
            List<ParameterInfo> parameterInfos = base.GetParameters();
            // ReRunFromDate and ReRunToDate are flagged with SupportOverwrite and
            // ClearValueOnSave. SupplierIdentifier gets neither flag and no default value.
            parameterInfos.AddRange(
            [
                new ParameterInfo
                {
                    ParameterName = "SupplierIdentifier"
                },
                new ParameterInfo
                {
                    ParameterName = "ReRunFromDate",
                    SupportOverwrite = true,
                    ClearValueOnSave = true
                },
                new ParameterInfo
                {
                    ParameterName = "ReRunToDate",
                    SupportOverwrite = true,
                    ClearValueOnSave = true
                }
            ]);
            return parameterInfos;
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionEBikeSellOut;
        }

        /// <summary>
        /// This step has no catch block, unlike the product export. Exceptions here reach the
        /// caller without first being added to the model's errors.
        /// </summary>
        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);
            EBikeInteractionProcessor ebp = BuildEBikeConnectionProcessor();
            ebp.MarkRefreshTokenExpiredOnRejection(ebp.ReportSellOut);

        }

        /// <summary>
        /// This builds the processor the same way the export and stock-level actions do.
        /// ModelController is assigned before eBike settings are read into the container's
        /// connection info.
        /// </summary>
        private EBikeInteractionProcessor BuildEBikeConnectionProcessor()
        {
            IEBikeConnectionInfo eBikeConnectionInfo = AppContainer.Resolve<IEBikeConnectionInfo>();
            EBikeInteractionProcessor ebp = AppContainer.Resolve<EBikeInteractionProcessor>();
            ebp.ModelController = _modelController;
            Settings settings = _modelController.Settings;
            ReadEBikeSettings(eBikeConnectionInfo, settings, Model);
            return ebp;
        }
    }
}
