using System;
using System.Text.Json.Serialization;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction;

/// <summary>
/// One Danløn ledger row.
/// </summary>
public record DanloenLedgerEntry(
	[property: JsonPropertyName("id")] int WorklogId,
	[property: JsonPropertyName("date")] DateTime Date,
	[property: JsonPropertyName("minutes")] int Minutes,
	[property: JsonPropertyName("employee")] string EmployeeId,
	[property: JsonPropertyName("code")] string Code);
