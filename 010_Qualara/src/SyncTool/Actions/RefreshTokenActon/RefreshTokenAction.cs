/*
 * Action that asks the base class for an access token and stores the result as the job result.
 */
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.RefreshTokenActon
{
    public class RefreshTokenAction : BaseAction
    {
        public RefreshTokenAction(ModelController modelController) : base(modelController)
        {
        }

        public override string ActionName => "Refresh token";

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionRefreshToken;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            // No other work is done, so the job's outcome is just what GetToken returns.
            JobResult = GetToken();
        }
    }
}
