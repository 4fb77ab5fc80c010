using System.Collections.Generic;
using Qualara.SyncTool.Ai.SurveySetup;

namespace Qualara.SyncTool.Ai
{
    /// <summary>The outcome of a finance fix: what was planned, refused and (when not a dry run) failed.</summary>
    public sealed record FinanceFixResult(bool DryRun, bool Applied, string Message, IReadOnlyList<string> Planned,
        IReadOnlyList<string> Refused, IReadOnlyList<string>? Failed = null);

    /// <summary>One checked area of the setup; Status is "ok", "missing", "warning" or "unknown".</summary>
    public sealed record SetupCheckItem(string Area, string Title, string Status, string Message, IReadOnlyList<string>? Details = null);

    /// <summary>The checks of one organizational unit (or scope), with how many are ok and how many are not.</summary>
    public sealed record SetupCheckReport(string OrganizationalUnit, int Ok, int Problems, IReadOnlyList<SetupCheckItem> Items);

    /// <summary>One proposed text change: Field of the entity (EntityKind, EntityId) goes from Before to After.</summary>
    public sealed record SetupChange(string EntityKind, int EntityId, string EntityName, string Field, string Before, string After);

    /// <summary>The changes a template fix proposes, kept until they are applied.</summary>
    public sealed record SetupChangeProposal(string Summary, IReadOnlyList<SetupChange> Changes, IReadOnlyList<string>? Notes = null);

    /// <summary>The outcome of applying a proposal.</summary>
    public sealed record SetupApplyResult(bool Success, int Applied, int Failed, string Message, IReadOnlyList<string>? Errors = null);

    /// <summary>DependentAction.DependentColumn holds an identifier owned by RequiredAction.RequiredColumn.</summary>
    public sealed record ImportReference(string DependentAction, string DependentColumn, string RequiredAction, string RequiredColumn, bool Required);
}

namespace Qualara.SyncTool.Ai.SurveySetup
{
    /// <summary>What a survey setup did or (in a dry run) would do.</summary>
    public sealed class SurveySetupPlan
    {
        public bool DryRun { get; init; }
        public IReadOnlyList<SurveyPlanItem> Items { get; init; } = [];
        public IReadOnlyList<string> Warnings { get; init; } = [];
        public IReadOnlyList<string> Errors { get; init; } = [];
        public bool HasErrors => Errors.Count > 0;
    }
}
