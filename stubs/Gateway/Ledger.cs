// Stand-in for the Qualara server's bookkeeping (not in this repo). The accounts setup is read from the financial
// accounts kept ("accounting/financialAccount"), grouped by their metadata record, which every organizational unit asked
// about uses. A draft's appendix balances when its lines sum to 0; validating a draft, or
// starting its booking, answers a requisition done at once. Booking a draft (or appendices of it) books its balanced
// appendices: each line is a booked entry ("accounting/financialEntry") on its account, less the VAT of its VAT type,
// which is an entry of its own on the VAT type's account, and the amount the other way on its contra account; the
// entries name their booking operation ("accounting/bookingOperation") and appendix ("accounting/appendix"), and the
// lines leave the draft. The booking operation's entries are those entries.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Ledger
{
    private const string Accounts = "accounting/financialAccount", Lines = "accounting/draftEntry", Entries = "accounting/financialEntry";
    private const string Validations = "accounting/draftValidationRequisition", Bookings = "accounting/draftEntriesBookingRequisition";
    private const int Done = 2; // Draft…RequisitionStateKind.Success
    private const int Success = 1, Fail = 2, NothingToBook = 3, PartlyBooked = 5; // BookDraftEntriesResultCode
    private const int AmountDifference = 3; // ValidateAppendixByDateResultCode

    public static bool Answers(string service, string operation) =>
        service == "financialAccount" && operation == "getFinancialAccountsSetup"
        || service == "draft" && operation is "validateDraftForBooking" or "getDraftValidationResultByRequisition" or "startDraftBooking" or "getDraftEntriesBookingRequisition"
        || service == "appendix" && operation is "bookDraftEntriesForAppendixes" or "getAppendixSumAmount"
        || service == "bookingOperation" && operation == "getBookingOperationEntriesPage";

    public static JsonNode? Answer(Store store, Shapes shapes, string service, string operation, JsonObject sent)
    {
        var type = shapes.Of(service, operation);
        var draftId = Shapes.Number(Shapes.Get(sent, "draftId")) ?? 0;
        switch (operation)
        {
            case "getFinancialAccountsSetup":
                return shapes.Answer(type, Setup(store, sent), null);
            case "validateDraftForBooking":
                return shapes.Answer(type, new JsonObject { ["requisitionId"] = Store.IdOf(store.Keep(Validations, new JsonObject { ["draftId"] = draftId })) }, null);
            case "getDraftValidationResultByRequisition":
                var validation = Requisition(store, Validations, sent);
                return shapes.Answer(type, validation is null ? null : new JsonObject
                    { ["requisitionState"] = Done, ["validationResult"] = new JsonObject { ["appendixResults"] = Results(store, Shapes.Number(validation["draftId"]) ?? 0, null) } }, null);
            case "startDraftBooking":
                var booking = store.Keep(Bookings, new JsonObject { ["draftId"] = draftId, ["state"] = Done, ["bookingResult"] = Book(store, draftId, null) });
                return shapes.Answer(type, new JsonObject { ["code"] = 1, ["startedRequisitionId"] = Store.IdOf(booking) }, null); // Started
            case "getDraftEntriesBookingRequisition":
                return shapes.Answer(type, Requisition(store, Bookings, sent), null);
            case "bookDraftEntriesForAppendixes":
                return shapes.Answer(type, Book(store, draftId, (Shapes.Unwrap(Shapes.Get(sent, "appendixNumbers")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet()), null);
            case "getAppendixSumAmount":
                return shapes.Answer(type, new JsonObject { ["amount"] = Sum(Of(store, draftId, [Shapes.Number(Shapes.Get(sent, "appendixNo"))])) }, null);
            default:
                var found = store.Filter(Entries, sent);
                return shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(found, sent).Select(e => e.DeepClone()).ToArray()), ["overallEntryCount"] = found.Count }, null);
        }
    }

    private static JsonObject? Requisition(Store store, string key, JsonObject sent) => store.Find(key, Shapes.Number(Shapes.Get(sent, "requisitionId")) ?? 0);

    /// <summary>The draft's lines, of the appendices named (all where none are).</summary>
    private static List<JsonObject> Of(Store store, int draftId, ICollection<int?>? appendices) =>
        store.All(Lines).Where(line => Shapes.Number(line["draftId"]) == draftId && (appendices is null || appendices.Contains(Shapes.Number(line["appendixNo"])))).ToList();

    /// <summary>What an appendix's lines leave unbalanced: their sum (as the draft editor counts it).</summary>
    private static decimal Sum(IEnumerable<JsonObject> lines) => lines.Sum(line => Amounts.Number(line["amount"]));

    /// <summary>A ValidateAppendixResult per appendix of the draft's lines (of those named): valid when it balances.</summary>
    private static JsonArray Results(Store store, int draftId, ICollection<int?>? appendices) =>
        new(Of(store, draftId, appendices).GroupBy(line => Shapes.Number(line["appendixNo"])).OrderBy(appendix => appendix.Key).Select(appendix => (JsonNode)new JsonObject
        {
            ["appendixNo"] = appendix.Key, ["isSuccess"] = Sum(appendix) == 0,
            ["byDateResults"] = Sum(appendix) == 0 ? new JsonArray() : new JsonArray(new JsonObject { ["appendixNo"] = appendix.Key, ["resultCode"] = AmountDifference,
                ["amountDifference"] = Sum(appendix), ["financialDate"] = appendix.First()["financialDate"]?.DeepClone() }),
        }).ToArray());

    /// <summary>Books the draft's balanced appendices (of those named) as one booking operation: a BookDraftEntriesResult.</summary>
    private static JsonObject Book(Store store, int draftId, ICollection<int?>? appendices)
    {
        var results = Results(store, draftId, appendices);
        var valid = results.OfType<JsonObject>().Where(r => (bool)r["isSuccess"]!).Select(r => Shapes.Number(r["appendixNo"])).ToHashSet();
        var lines = Of(store, draftId, valid);
        if (lines.Count == 0) return new JsonObject { ["resultCode"] = results.Count == 0 ? NothingToBook : Fail, ["appendixResults"] = results };
        var draft = store.Find("accounting/draft", draftId);
        var operation = store.Keep("accounting/bookingOperation", new JsonObject
        {
            ["number"] = store.All("accounting/bookingOperation").Count + 1, ["bookedAt"] = DateTimeOffset.Now, ["draftId"] = draftId,
            ["draft"] = new JsonObject { ["id"] = draftId, ["displayValue"] = draft?["displayName"]?.DeepClone() },
            ["user"] = new JsonObject { ["id"] = store.SignedIn, ["displayValue"] = store.Find("security/user", store.SignedIn ?? 0)?["displayName"]?.DeepClone() },
            ["organizationalUnitId"] = lines[0]["organizationalUnitId"]?.DeepClone(),
            ["appendixNoMin"] = valid.Min(), ["appendixNoMax"] = valid.Max(),
        });
        var booked = new List<JsonObject>();
        foreach (var line in lines)
        {
            var appendix = store.All("accounting/appendix").FirstOrDefault(a => Shapes.Number(a["appendixNo"]) == Shapes.Number(line["appendixNo"]) && Shapes.Number(a["draftId"]) == draftId)
                ?? store.Keep("accounting/appendix", new JsonObject { ["appendixNo"] = Shapes.Number(line["appendixNo"]), ["draftId"] = draftId, ["organizationalUnitId"] = line["organizationalUnitId"]?.DeepClone() });
            JsonObject Entry(int? account, decimal amount, int? vatTypeId, int? kind) => store.Keep(Entries, new JsonObject
            {
                ["financialAccountId"] = account, ["amount"] = amount, ["vatTypeId"] = vatTypeId, ["entryType"] = new JsonObject { ["kind"] = kind ?? 1 },
                ["actorId"] = kind is null or 1 ? null : Shapes.Number(line["actorId"]), ["remainingAmount"] = kind is null or 1 ? null : amount,
                ["appendixNo"] = Shapes.Number(line["appendixNo"]), ["appendixId"] = Store.IdOf(appendix), ["bookingOperationId"] = Store.IdOf(operation), ["draftId"] = draftId,
                ["bookedAt"] = operation["bookedAt"]?.DeepClone(), ["financialDate"] = Shapes.Unwrap(line["financialDate"])?.DeepClone(),
                ["description"] = Shapes.Unwrap(line["description"])?.DeepClone(), ["organizationalUnitId"] = Shapes.Unwrap(line["organizationalUnitId"])?.DeepClone(),
                ["invoiceIdentifier"] = Shapes.Unwrap(line["invoiceIdentifier"])?.DeepClone(), ["dueDate"] = Shapes.Unwrap(line["dueDate"])?.DeepClone(),
            });
            var amount = Amounts.Number(line["amount"]);
            var vatType = store.Find("accounting/vatType", Shapes.Number(line["vatTypeId"]) ?? 0);
            var rate = Amounts.Number(vatType?["rate"]);
            var vat = Math.Round(amount * rate / (100 + rate), 2, MidpointRounding.AwayFromZero);
            booked.Add(Entry(Shapes.Number(line["accountId"]), amount - vat, Shapes.Number(vatType?["id"]), Shapes.Number(line["entryTypeKind"])));
            if (vat != 0) booked.Add(Entry(Shapes.Number(vatType?["accountId"]), vat, Shapes.Number(vatType?["id"]), null));
            if (Shapes.Number(line["contraAccountId"]) is { } contra) booked.Add(Entry(contra, -amount, null, Shapes.Number(line["contraEntryTypeKind"])));
        }
        (operation["count"], operation["amount"]) = (booked.Count, booked.Where(e => Amounts.Number(e["amount"]) > 0).Sum(e => Amounts.Number(e["amount"])));
        store.Remove(Lines, lines);
        return new JsonObject { ["resultCode"] = valid.Count == results.Count ? Success : PartlyBooked, ["bookingOperationId"] = Store.IdOf(operation), ["appendixResults"] = results };
    }

    /// <summary>A FinancialAccountsSetup: the kept accounts by their metadata record, and each unit asked about with the
    /// first record.</summary>
    private static JsonObject Setup(Store store, JsonObject sent)
    {
        var records = store.All(Accounts).GroupBy(account => Shapes.Number(account["metadataRecordId"]) ?? 0).ToList();
        return new JsonObject
        {
            ["metadataRecordIdToFinancialAccounts"] = new JsonArray(records.Select(record => (JsonNode)new JsonObject
                { ["key"] = record.Key, ["value"] = new JsonArray(record.Select(account => account.DeepClone()).ToArray()) }).ToArray()),
            ["organizationalUnitIdToMetadataRecord"] = new JsonArray((Shapes.Unwrap(Shapes.Get(sent, "organizationalUnitIds")) as JsonArray ?? [])
                .Where(_ => records.Count > 0).Select(unit => (JsonNode)new JsonObject { ["key"] = unit?.DeepClone(), ["value"] = new JsonObject { ["id"] = records[0].Key } }).ToArray()),
        };
    }
}
