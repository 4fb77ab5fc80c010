using Qualara.Core.Contract.Extensions;
using Qualara.Scheduling.DataModels;
using Qualara.Scheduling.Global;
using Qualara.Scheduling.ServiceClient.TaskWorklogApi.DataModels;
using Qualara.Security.ServiceClient.UserApi.DataModels;
using Qualara.Financial.ServiceClient.MyDayApi.DataModels;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction
{
    /// <summary>
    /// A reason the plan cannot be sent. Any of these stops the run before anything reaches Danløn.
    /// </summary>
    public sealed record DanloenProblem(
        DanloenProblemKind Kind,
        string Message,
        int? UserId = null,
        int? ProductId = null,
        string Code = null);
}
