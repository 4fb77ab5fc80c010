/*
 * An action that takes SQL input and offers only execution: it clears the active step's file type,
 * lets the base class process the step, then has the model controller execute a non-query.
 */
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ExecuteCustomSqlAction
{
    public class ExecuteCustomSqlAction : BaseAction
    {
        public override string ActionName { get; } = "Execute Custom SQL";

        public ExecuteCustomSqlAction(ModelController modelController) : base(modelController)
        {
            SupportImport = false;
            SupportCompare = false;
            SupportExport = false;
            SupportSqlInput = true;
            SupportExecute = true;
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionExecuteSql;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            // Without an active step the reset is skipped, but base processing and execution still
            // run.
            if (Model.Settings.ActiveStepSettings != null)
            {
                Model.Settings.ActiveStepSettings.FileType = FileType.None;
            }

            // Runs after the reset, so base processing sees FileType.None.
            base.ProcessInternal(cancellationToken);

            _modelController.ExecuteNonQuery();
        }
    }
}
