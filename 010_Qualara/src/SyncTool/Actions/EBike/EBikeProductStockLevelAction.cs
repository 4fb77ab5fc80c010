/*
 * Reports eBike stock levels as a sync step. It adds a SupplierIdentifier parameter and builds an
 * EBikeInteractionProcessor tied to this step's model controller and eBike settings. It then
 * passes the processor's ReportStockLevel method to MarkRefreshTokenExpiredOnRejection.
 */
using Qualara.EBikeConnectClient.Http.Models;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using ParameterInfo = Qualara.SyncTool.Sync.BaseClasses.ParameterInfo;

namespace Qualara.SyncTool.Actions.EBike
{
    public class EBikeProductStockLevelAction : BaseEBikeAction
    {
        public override string ActionName { get; } = "EBikeStockLevelAction";

        public EBikeProductStockLevelAction(ModelController modelController)
            : base(modelController)
        {
        }

        public override List<ParameterInfo> GetParameters()
        {
            List<ParameterInfo> parameterInfos = base.GetParameters();
            parameterInfos.Add(new ParameterInfo
            {
                ParameterName = "SupplierIdentifier"
            });
            return parameterInfos;
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionEBikeStockLevel;
        }

        /// <summary>
        /// There is no catch here, so failures propagate to the caller without a Model.AddError
        /// call.
        /// </summary>
        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);
            EBikeInteractionProcessor ebp = BuildEBikeConnectionProcessor();
            ebp.MarkRefreshTokenExpiredOnRejection(ebp.ReportStockLevel);

        }

        /// <summary>
        /// The processor gets this step's model controller, and the connection info is filled from
        /// the current settings before the processor is used.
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
