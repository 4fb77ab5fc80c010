/*
 * Holds one computed Danløn pay-parts plan for a company and period, and derives pay-part lines
 * from its ledger changes. The constructor builds AllLines once from every change through the
 * planner, using the period start and pay-part metadata. Select narrows the changes to chosen
 * employee/code keys and asks the planner to drop changes that would leave lines negative. It
 * returns the kept changes and their lines, plus deferred lines built from the dropped changes.
 * ChangesOf reports each change's signed minutes for one key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction;

/// <summary>
/// Chosen subset of a plan: the changes to send, the lines built from them, and the lines deferred
/// because they would go negative.
/// </summary>
public sealed record DanloenSelection(
    IReadOnlyList<DanloenLedgerChange> Changes,
    IReadOnlyList<DanloenPayPartLine> Lines,
    IReadOnlyList<DanloenPayPartLine> Deferred);

/// <summary>
/// Computed Danløn-PayParts plan: ledger changes, open batches, problems and notes for a period,
/// with the pay-part lines built from the changes. Immutable.
/// </summary>
public sealed class DanloenPlan
{
    internal DanloenPlan(
        string companyId, DateTime periodFrom, DateTime periodTo,
        IReadOnlyList<DanloenEmployee> employees, IReadOnlyDictionary<string, DanloenPayPartMeta> payPartMetas,
        IReadOnlyList<DanloenLedgerBatch> openBatches, IReadOnlyList<DanloenLedgerChange> changes,
        IReadOnlyList<DanloenProblem> problems, IReadOnlyList<string> notes,
        IReadOnlyDictionary<int, TaskWorklog> worklogs, IReadOnlyDictionary<int, string> userNames, int unitsScale)
    {
        CompanyId = companyId;
        PeriodFrom = periodFrom;
        PeriodTo = periodTo;
        Employees = employees;
        PayPartMetas = payPartMetas;
        OpenBatches = openBatches;
        Changes = changes;
        Problems = problems;
        Notes = notes;
        Worklogs = worklogs;
        UserNames = userNames;
        UnitsScale = unitsScale;
        // AllLines covers every change; Select builds its own lines from a subset rather than
        // reusing these.
        AllLines = DanloenPayPartsPlanner.BuildLines(changes, periodFrom, payPartMetas);
    }

    public string CompanyId { get; }
    public DateTime PeriodFrom { get; }
    public DateTime PeriodTo { get; }
    public IReadOnlyList<DanloenEmployee> Employees { get; }
    public IReadOnlyDictionary<string, DanloenPayPartMeta> PayPartMetas { get; }
    public IReadOnlyList<DanloenLedgerBatch> OpenBatches { get; }
    public IReadOnlyList<DanloenLedgerChange> Changes { get; }
    public IReadOnlyList<DanloenProblem> Problems { get; }
    public IReadOnlyList<string> Notes { get; }
    public IReadOnlyDictionary<int, TaskWorklog> Worklogs { get; }
    public IReadOnlyDictionary<int, string> UserNames { get; }
    public int UnitsScale { get; }
    public IReadOnlyList<DanloenPayPartLine> AllLines { get; }

    /// <summary>
    /// A plan with no changes but with open batches still counts as non-empty.
    /// </summary>
    public bool IsEmpty => Changes.Count == 0 && OpenBatches.Count == 0;

    /// <summary>
    /// Falls back to the raw id when no employee matches.
    /// </summary>
    public string EmployeeName(string employeeId) =>
        Employees.FirstOrDefault(it => it.Id == employeeId)?.Name ?? employeeId;

    public string CodeDescription(string code) =>
        PayPartMetas.GetValueOrDefault(code)?.Description ?? string.Empty;

    /// <summary>
    /// A change can yield twice for one key: its new state adds minutes and its previous state
    /// subtracts them. For example, 60 minutes changed to 90 on the same key yields +90 and -60, a
    /// net of +30. Entries with zero minutes are skipped.
    /// </summary>
    public IEnumerable<(DanloenLedgerChange Change, int Delta)> ChangesOf((string Employee, string Code) line)
    {
        foreach (var change in Changes)
        {
            if (KeyOf(change.NewState) == line && change.NewState.Minutes != 0)
                yield return (change, change.NewState.Minutes);

            var previous = change.Previous;
            if (previous is not null && KeyOf(previous) == line && previous.Minutes != 0)
                yield return (change, -previous.Minutes);
        }
    }

    public DanloenSelection Select(IReadOnlyCollection<(string Employee, string Code)>? chosen)
    {
        // A null selection keeps all changes. Otherwise a change is kept only if both its new key
        // and any previous key are chosen, so a move between two keys is never half-sent.
        var changes = chosen is null
            ? Changes.ToList()
            : Changes.Where(it => chosen.Contains(KeyOf(it.NewState)) && (it.Previous is null || chosen.Contains(KeyOf(it.Previous)))).ToList();
        var cappedChanges = DanloenPayPartsPlanner.WithoutNegativeLines(changes, PeriodFrom, PayPartMetas);
        // Except leaves the changes the planner held back, and their lines are reported as
        // deferred.
        var deferred = DanloenPayPartsPlanner.BuildLines(changes.Except(cappedChanges).ToList(), PeriodFrom, PayPartMetas);
        return new DanloenSelection(cappedChanges, DanloenPayPartsPlanner.BuildLines(cappedChanges, PeriodFrom, PayPartMetas), deferred);
    }

    /// <summary>
    /// Every key comparison in this class goes through the planner with the same metadata, so
    /// ChangesOf and Select match keys the same way.
    /// </summary>
    private (string Employee, string Code) KeyOf(DanloenLedgerEntry entry) =>
        DanloenPayPartsPlanner.KeyOf(entry, PayPartMetas);
}
