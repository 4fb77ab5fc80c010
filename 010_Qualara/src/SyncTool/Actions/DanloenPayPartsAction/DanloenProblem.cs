using Qualara.Core.Contract.Extensions;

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
