using System.Text.Json.Serialization;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction;

/// <summary>
/// The output of one run: which pay parts were considered and all their worklogs.
/// </summary>
public record DanloenLedgerBatch(
    [property: JsonPropertyName("batchId")] string BatchId,
    [property: JsonPropertyName("companyId")] string CompanyId,
    [property: JsonPropertyName("periodFrom")] DateTime PeriodFrom,
    [property: JsonPropertyName("periodTo")] DateTime PeriodTo,
    [property: JsonPropertyName("payPartIds")] IList<string> PayPartIds,
    [property: JsonPropertyName("worklogs")] IList<DanloenLedgerEntry> Worklogs);

/// <summary>One worklog whose paid state differs from the desired one: the entry and the one it replaces (null for a new one).</summary>
public record DanloenLedgerChange(DanloenLedgerEntry NewState, DanloenLedgerEntry? Previous);
