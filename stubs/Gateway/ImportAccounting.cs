// Stand-in for the Qualara server's bank reconciliation (import accounting; not in this repo). The reconciliations are
// kept apart from their lines (GatewayApp keeps them, "accounting/importAccountingDraft"): a bank file (CSV, its separator the one of ";", "," and tab its first line holds most of)
// is read into its columns (the first line, where it holds the header) and lines; importing keeps each line of the
// reconciliation with its date, text and amount (as the Danish culture writes them, by the columns named) and the
// account. The match candidates are the booked entries of the account, matched or not; a match ties lines to entries
// (the automatic one each unmatched line to an unmatched entry of its amount within the days allowed); processing puts
// the unmatched lines in the posting draft named, on the account, and marks them processed.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class ImportAccounting
{
    private const string Drafts = "accounting/importAccountingDraft", Lines = "accounting/importAccountingDraftEntry", Entries = "accounting/financialEntry";
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    public static bool Answers(string service, string operation) => service == "importAccounting" && operation is "parseImportAccountingFile"
        or "importAccountingToDraft" or "getImportAccountingDraftEntriesPage" or "getImportAccountingMatchCandidatesPage" or "createImportAccountingDraftEntriesMatch"
        or "matchImportAccountingDraftEntries" or "clearImportAccountingDraftEntryMatch" or "clearImportAccountingDraftEntryMatches"
        or "getImportAccountingDraftNotMatchedAmount" or "processImportAccountingDraftEntries" or "deleteImportAccountingDraftEntry" or "clearImportAccountingDraft"
        or "getAllImportAccountingDraftInfos";

    public static JsonNode? Answer(Store store, Shapes shapes, string operation, JsonObject sent)
    {
        var type = shapes.Of("importAccounting", operation);
        var filter = Shapes.Unwrap(Shapes.Get(sent, "filter")) as JsonObject ?? [];
        var draftId = Shapes.Number(Shapes.Get(sent, "draftId")) ?? Shapes.Number(Shapes.Get(filter, "draftId"));
        List<JsonObject> LinesOf(int? draft) => store.All(Lines).Where(l => Shapes.Number(l["draftId"]) == draft).ToList();
        JsonNode? Page(List<JsonObject> found) =>
            shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(found, sent).Select(e => e.DeepClone()).ToArray()), ["overallEntryCount"] = found.Count }, null);
        switch (operation)
        {
            case "parseImportAccountingFile":
                var text = Encoding.UTF8.GetString(Convert.FromBase64String((string?)Shapes.Unwrap(Shapes.Get(sent, "fileContentBase64")) ?? ""));
                var rows = text.Split('\n').Select(r => r.TrimEnd('\r')).Where(r => r.Trim().Length > 0).ToList();
                var separator = new[] { ';', ',', '\t' }.MaxBy(c => rows.FirstOrDefault()?.Count(x => x == c) ?? 0);
                var cells = rows.Select(r => r.Split(separator).Select(c => c.Trim().Trim('"')).ToList()).ToList();
                var header = Shapes.Unwrap(Shapes.Get(sent, "includesHeader"))?.GetValue<bool>() == true && cells.Count > 0 ? cells[0] : null;
                return shapes.Answer(type, new JsonObject
                {
                    ["resultCode"] = 1, // Success
                    ["columns"] = new JsonArray(Enumerable.Range(0, cells.Select(c => c.Count).DefaultIfEmpty().Max())
                        .Select(i => (JsonNode)new JsonObject { ["columnIndex"] = i, ["columnName"] = header?.ElementAtOrDefault(i) ?? $"{i + 1}" }).ToArray()),
                    ["entries"] = new JsonArray(cells.Skip(header is null ? 0 : 1).Select(row => (JsonNode)new JsonObject
                        { ["columnValues"] = new JsonArray(row.Select((value, i) => (JsonNode)new JsonObject { ["columnIndex"] = i, ["value"] = value }).ToArray()) }).ToArray()),
                }, null);
            case "importAccountingToDraft":
                var kinds = (Shapes.Get(sent, "columns") as JsonArray ?? []).OfType<JsonObject>().ToDictionary(c => Shapes.Number(c["kind"]) ?? 0, c => Shapes.Number(c["columnIndex"]));
                string? Value(JsonObject entry, int kind) => (entry["columnValues"] as JsonArray ?? []).OfType<JsonObject>().FirstOrDefault(v => Shapes.Number(v["columnIndex"]) == kinds.GetValueOrDefault(kind))?["value"]?.GetValue<string>();
                var sequence = LinesOf(draftId).Count;
                foreach (var entry in (Shapes.Get(sent, "entries") as JsonArray ?? []).OfType<JsonObject>())
                {
                    var line = store.Keep(Lines, new JsonObject
                    {
                        ["draftId"] = draftId, ["accountNumber"] = Shapes.Number(Shapes.Get(sent, "accountNumber")), ["sequenceNumber"] = ++sequence,
                        ["financialDate"] = DateTime.TryParse(Value(entry, 3), Danish, DateTimeStyles.None, out var date) ? date.ToString("yyyy-MM-ddT00:00:00") : null,
                        ["description"] = Value(entry, 2), ["originalText"] = Value(entry, 2),
                        ["amount"] = decimal.TryParse(Value(entry, 1), NumberStyles.Number, Danish, out var amount) ? amount : 0, ["isReadyForProcessing"] = true,
                    });
                    Store.Stamp(line, true, store.SignedIn);
                }
                return shapes.Answer(type, null, null);
            case "getImportAccountingDraftEntriesPage":
                var matched = Shapes.Number(Shapes.Get(filter, "isMatched")); // BoolFilterOptions: 1 Yes, 2 No
                return Page(LinesOf(draftId).Where(l => Shapes.Number(Shapes.Get(filter, "isRemovedFromBank")) != 1
                    && (matched is not (1 or 2) || (l["matchRelation"] is not null) == (matched == 1))).ToList());
            case "getImportAccountingMatchCandidatesPage":
                var number = Shapes.Number(Shapes.Get(filter, "accountNumber"));
                var account = Ledger.AccountNumbered(store, number);
                return Page(store.All(Entries).Where(e => account is not null && Shapes.Number(e["financialAccountId"]) == Store.IdOf(account)
                        && (Shapes.Number(Shapes.Get(filter, "isMatched")) != 2 || e["importMatchId"] is null))
                    .Select(e => new JsonObject
                    {
                        ["key"] = new JsonObject { ["kind"] = 1, ["financialEntryId"] = Store.IdOf(e) }, ["financialDate"] = e["financialDate"]?.DeepClone(), // FinancialEntry
                        ["description"] = e["description"]?.DeepClone() ?? "", ["amount"] = e["amount"]?.DeepClone(), ["financialAccountNumber"] = number,
                        ["isMatched"] = e["importMatchId"] is not null, ["organizationalUnitId"] = e["organizationalUnitId"]?.DeepClone(),
                    }).ToList());
            case "createImportAccountingDraftEntriesMatch":
                Match(store, (Shapes.Unwrap(Shapes.Get(sent, "importDraftEntryIds")) as JsonArray ?? []).Select(Shapes.Number).ToList(),
                    (Shapes.Unwrap(Shapes.Get(sent, "matchedFinancialEntryIds")) as JsonArray ?? []).Select(Shapes.Number).ToList());
                return shapes.Answer(type, null, null);
            case "matchImportAccountingDraftEntries":
                var days = Shapes.Number(Shapes.Get(sent, "thresholdInDays")) ?? 5;
                var own = Shapes.Number(Shapes.Get(sent, "entityId"));
                var accountId = Store.IdOf(Ledger.AccountNumbered(store, Shapes.Number(Shapes.Get(sent, "accountNumber"))) ?? []);
                foreach (var line in LinesOf(own).Where(l => l["matchRelation"] is null))
                    if (store.All(Entries).FirstOrDefault(e => e["importMatchId"] is null && Shapes.Number(e["financialAccountId"]) == accountId
                            && Amounts.Number(e["amount"]) == Amounts.Number(line["amount"]) && Math.Abs(((Shapes.Time(e["financialDate"]) ?? default) - (Shapes.Time(line["financialDate"]) ?? default)).TotalDays) <= days) is { } entry)
                        Match(store, [Store.IdOf(line)], [Store.IdOf(entry)]);
                return shapes.Answer(type, null, null);
            case "clearImportAccountingDraftEntryMatch" or "clearImportAccountingDraftEntryMatches":
                var cleared = operation.EndsWith("Match") ? store.All(Lines).Where(l => Store.IdOf(l) == Shapes.Number(Shapes.Get(sent, "entityId"))).ToList()
                    : LinesOf(draftId).Where(l => Shapes.Unwrap(Shapes.Get(sent, "importDraftEntryIds")) is not JsonArray ids || ids.Select(Shapes.Number).Contains(Store.IdOf(l))).ToList();
                foreach (var line in cleared.Where(l => l["matchRelation"] is not null))
                {
                    var match = Shapes.Number(line["matchRelation"]!["matchId"]);
                    foreach (var entry in store.All(Entries).Where(e => Shapes.Number(e["importMatchId"]) == match)) entry.Remove("importMatchId");
                    line.Remove("matchRelation");
                }
                return shapes.Answer(type, null, null);
            case "getImportAccountingDraftNotMatchedAmount":
                return shapes.Answer(type, new JsonObject { ["notMatchedAmount"] = NotMatched(LinesOf(draftId)) }, null);
            case "processImportAccountingDraftEntries":
                var open = LinesOf(draftId).Where(l => l["matchRelation"] is null && l["isProcessed"] is null).ToList();
                var target = Shapes.Number(Shapes.Get(sent, "targetAccountingDraftId"));
                if (store.Find("accounting/draft", target ?? 0) is null) return shapes.Answer(type, new JsonObject { ["resultCode"] = 3 }, null); // TargetDraftNotExist
                var next = Ledger.NextAppendixNo(store);
                foreach (var line in open)
                {
                    var bank = Ledger.AccountNumbered(store, Shapes.Number(line["accountNumber"]));
                    Store.Stamp(store.Keep("accounting/draftEntry", new JsonObject
                    {
                        ["draftId"] = target, ["appendixNo"] = next++, ["accountId"] = Store.IdOf(bank ?? []), ["amount"] = line["amount"]?.DeepClone(), ["entryTypeKind"] = 1,
                        ["description"] = line["description"]?.DeepClone(), ["financialDate"] = line["financialDate"]?.DeepClone(), ["organizationalUnitId"] = bank is null ? null : 1,
                    }), true, store.SignedIn);
                    (line["isProcessed"], line["hasCreatedQualaraEntry"]) = (true, true);
                }
                return shapes.Answer(type, new JsonObject { ["resultCode"] = open.Count == 0 ? 2 : 1 }, null); // NothingToProcess, Success
            case "deleteImportAccountingDraftEntry":
                store.Remove(Lines, store.All(Lines).Where(l => Store.IdOf(l) == (Shapes.Number(Shapes.Get(sent, "entityId")) ?? Shapes.Number(Shapes.Get(sent, "importAccountingDraftEntryId")))));
                return shapes.Answer(type, null, null);
            case "clearImportAccountingDraft":
                store.Remove(Lines, LinesOf(Shapes.Number(Shapes.Get(sent, "entityId"))));
                return shapes.Answer(type, null, null);
            default: // getAllImportAccountingDraftInfos
                var infos = store.All(Drafts).Select(d =>
                {
                    var lines = LinesOf(Store.IdOf(d));
                    return new JsonObject { ["id"] = Store.IdOf(d), ["draft"] = d.DeepClone(), ["entriesCount"] = lines.Count, ["notMatchedAmount"] = NotMatched(lines) };
                }).ToList();
                return shapes.Answer(type, null, infos);
        }
    }

    /// <summary>What the lines not matched amount to.</summary>
    private static decimal NotMatched(List<JsonObject> lines) => lines.Where(l => l["matchRelation"] is null).Sum(l => Amounts.Number(l["amount"]));

    /// <summary>Ties the lines to the entries under one new match: each line names it ("matchRelation"), each entry too.</summary>
    private static void Match(Store store, List<int?> lines, List<int?> entries)
    {
        var match = store.Keep("accounting/importAccountingDraftEntriesMatch", new JsonObject { ["importDraftEntryIds"] = new JsonArray(lines.Select(l => (JsonNode?)l).ToArray()) });
        foreach (var line in store.All(Lines).Where(l => lines.Contains(Store.IdOf(l)))) line["matchRelation"] = new JsonObject { ["matchId"] = Store.IdOf(match) };
        foreach (var entry in store.All(Entries).Where(e => entries.Contains(Store.IdOf(e)))) entry["importMatchId"] = Store.IdOf(match);
    }
}
