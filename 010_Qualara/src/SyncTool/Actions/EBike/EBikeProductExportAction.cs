/*
 * Runs the eBike product export as a sync step. It resolves an EBikeInteractionProcessor, points
 * it at this step's model controller, and reads the eBike connection settings into the resolved
 * connection info. It then passes the processor's ExportProducts method to
 * MarkRefreshTokenExpiredOnRejection. Any exception is first recorded on the model and then
 * rethrown.
 */
using Qualara.EBikeConnectClient.Http.Models;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using ParameterInfo = Qualara.SyncTool.Sync.BaseClasses.ParameterInfo;

namespace Qualara.SyncTool.Actions.EBike
{
    public class EBikeProductExportAction : BaseEBikeAction
    {
        public override string ActionName { get; } = "EBikeProductExportAction";

        public EBikeProductExportAction(ModelController modelController)
            : base(modelController)
        {
        }

        /// <summary>
        /// Adds ExportPath to the base step parameters. This class does not read it itself.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            List<ParameterInfo> parameterInfos = base.GetParameters();
            parameterInfos.Add(new ParameterInfo
            {
                ParameterName = "ExportPath"
            });
            return parameterInfos;
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionEBikeProductExport;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            // Both catch blocks do the same thing. They record the error on the model, then use a
            // bare throw so the original stack trace is kept and the step still fails.
            try
            {
                base.ProcessInternal(cancellationToken);
                EBikeInteractionProcessor ebp = BuildEBikeConnectionProcessor();
                ebp.MarkRefreshTokenExpiredOnRejection(ebp.ExportProducts);
            }
            catch (EBikeConnectException ex)
            {
                Model.AddError(ex);
                throw;
            }
            catch (Exception e)
            {
                Model.AddError(e);
                throw;
            }
            

        }

        /// <summary>
        /// ModelController is set before the processor is returned, so the export runs against this
        /// step's model. The settings are read into the connection info, which is a separate object
        /// resolved from the container.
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
