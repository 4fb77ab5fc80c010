// Stand-in for the Qualara server's bookkeeping (not in this repo). The accounts setup is read from the financial
// accounts kept ("accounting/financialAccount"), grouped by their metadata record, which every organizational unit asked
// about uses. A draft's appendix balances when its lines sum to 0 (those with a contra account left out); validating a draft, or
// starting its booking, answers a requisition done at once (an appendix that does not balance names each of its lines). Booking a draft (or appendices of it) books its balanced
// appendices: each line is a booked entry ("accounting/financialEntry") on its account, less the VAT of its VAT type,
// which is an entry of its own on the VAT type's account, and the amount the other way on its contra account; the
// entries name their booking operation ("accounting/bookingOperation") and appendix ("accounting/appendix"), a line's entry
// is settled against those its planned settlements name, and the lines leave the draft (kept as the appendix's lines, which
// a template made from it holds). The booking operation's entries are those entries. An appendix asked for by its number is
// the one kept (a draft line's, kept from then on), else that of the booked entries of the number; an account's balance is
// the sum of its booked entries. The next appendix number is one past the highest kept; renumbering an appendix renumbers
// its draft lines. A recurring template's occurrence dates fall every period (1, 2, 3, 6 or 12 months) on its day (a fixed one, at most the month's last, the first or the last)
// from its start to its expiry (made or changed, it names its next one); running it makes the occurrence asked (else the next one not yet run or skipped) as an
// appendix of its lines, with the next appendix number, in its draft; skipping passes over the next one. A booked
// customer's or supplier's entry (a debtor or creditor line) remains open for all of its amount until settled: settling
// pairs an entry against one of the other sign of the same actor and kind, keeps the relation and takes the amount off
// what remains of each; the automatic settlement so pairs an actor's open entries, oldest first. A customer's or supplier's
// entries (its financial summary) are its booked entries, oldest first, each with the balance up to it. A purchase invoice or
// an invoice booked is booked in the books under an appendix of its own (see Book), the whole on the supplier's creditor
// or the customer's debtor entry, open until settled. A debtor entry past its due date with something remaining is due
// for a reminder (with a later unsettled payment where its debtor has a credit entry remaining, dated on or after it); a
// reminder run keeps one reminder per debtor of the entries chosen, each entry at its next reminder.
// An interest run puts an interest line per overdue debtor entry of the customers chosen in the draft named.
// Reversing an appendix puts its booked entries, each the other way, as a new appendix in the draft named (once);
// retrying or redoing an invoice's booking books it anew; repairing it takes its customer's and other payer's
// organization identifier and EAN afresh from the actors kept; an outgoing payment of booked purchase invoices (named by
// supplier reference or number, not banned) is kept and sets them paying; validating names those it refuses.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Ledger
{
    private const string Accounts = "accounting/financialAccount", Lines = "accounting/draftEntry", Entries = "accounting/financialEntry";
    private const string Validations = "accounting/draftValidationRequisition", Bookings = "accounting/draftEntriesBookingRequisition";
    private const int Done = 2; // Draft…RequisitionStateKind.Success
    private const int Success = 1, Fail = 2, NothingToBook = 3, PartlyBooked = 5; // BookDraftEntriesResultCode
    private const int AmountDifference = 3; // ValidateAppendixByDateResultCode
    private const string Templates = "accounting/recurringAppendix", Occurrences = "accounting/recurringAppendixOccurrence";
    private const int Generated = 1, Skipped = 2; // RecurringAppendixOccurrenceState
    private const string Settled = "accounting/entrySettlement", Reminders = "accounting/debtorReminderOperation";
    private const string Runs = "accounting/interestCalculation", Interests = "accounting/financialEntryInterestHistoricRecord";
    private const int SameSign = 2, DifferentActor = 3, DifferentEntryKind = 4; // PerformEntriesSettlementResultCode
    private const int Queued = 2, NoNextOccurrence = 3, AlreadyGenerated = 5; // RunRecurringAppendixResultCode

    public static bool Answers(string service, string operation) =>
        service == "financialAccount" && operation == "getFinancialAccountsSetup"
        || service == "draft" && operation is "validateDraftForBooking" or "getDraftValidationResultByRequisition" or "startDraftBooking" or "getDraftEntriesBookingRequisition" or "getNextAppendixNumber"
        || service == "appendix" && operation is "bookDraftEntriesForAppendixes" or "getAppendixSumAmount" or "getAppendixByNumber" or "changeAppendixNumber"
        || service == "bookingOperation" && operation == "getBookingOperationEntriesPage"
        || service == "recurringAppendix" && operation is "getRecurringAppendixOccurrenceDates" or "runRecurringAppendix" or "skipRecurringAppendixOccurrence"
            or "getRecurringAppendixOccurrence" or "getRecurringAppendixOccurrencePage" or "getRecurringAppendixTemplateFromAppendix"
        || service == "actorFinancialSummary" && operation is "getActorUnsettledInfosPage" or "getActorFinancialSummaryPage"
        || service == "financialEntry" && operation is "getUnsettledFinancialEntriesPage" or "getFinancialAccountBalance"
        || service == "entrySettlement" && operation is "getEntrySettlementRelationsForActor" or "performEntriesSettlement" or "performAutomaticSettlement"
        || service == "draftEntry" && operation == "reverseAppendixEntries"
        || service == "invoice" && operation is "retryInvoiceAccountingBooking" or "rebookInvoiceAccounting" or "repairInvoice" || service == "bulkInvoice" && operation == "rebookInvoices"
        || service == "outgoingPayment" && operation is "validateInvoicesForOutgoingPayment" or "generateOutgoingPaymentFromEntries"
        || service == "reminderOperation" && operation is "getDueDebtorEntriesPage" or "performReminder" or "getDebtorReminderOperationsPage" or "performDueEntriesAutomaticSettlement"
        || service == "interestCalculation" && operation is "startInterestCalculation" or "getFinancialEntryInterestHistoricRecordsPage";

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
            case "getAppendixByNumber":
                return shapes.Answer(type, Appendix(store, Shapes.Number(Shapes.Get(sent, "appendixNo")), null), null);
            case "getNextAppendixNumber":
                return shapes.Answer(type, new JsonObject { ["nextAppendixNumber"] = NextAppendixNo(store) }, null);
            case "changeAppendixNumber":
                var renumbered = Shapes.Number(Shapes.Get(sent, "appendixId"));
                foreach (var kept in store.All("accounting/appendix").Where(a => Store.IdOf(a) == renumbered).Concat(store.All(Lines).Where(l => Shapes.Number(l["appendixId"]) == renumbered)))
                    kept["appendixNo"] = Shapes.Number(Shapes.Get(sent, "newAppendixNumber"));
                return shapes.Answer(type, null, null);
            case "getRecurringAppendixTemplateFromAppendix":
                var source = store.Find("accounting/appendix", Shapes.Number(Shapes.Get(sent, "appendixId")) ?? 0) ?? Appendix(store, Shapes.Number(Shapes.Get(sent, "appendixNo")), null);
                var copied = (source?["entries"] as JsonArray ?? []).OfType<JsonObject>().ToList();
                return shapes.Answer(type, source is null ? null : new JsonObject { ["draftId"] = source["draftId"]?.DeepClone(), ["financialDate"] = copied.FirstOrDefault()?["financialDate"]?.DeepClone(),
                    ["lines"] = new JsonArray(copied.Select(line => (JsonNode)new JsonObject { ["accountId"] = line["accountId"]?.DeepClone(), ["contraAccountId"] = line["contraAccountId"]?.DeepClone(),
                        ["vatTypeId"] = line["vatTypeId"]?.DeepClone(), ["actorId"] = line["actorId"]?.DeepClone(), ["amount"] = line["amount"]?.DeepClone(), ["description"] = line["description"]?.DeepClone(),
                        ["entryKind"] = line["entryTypeKind"]?.DeepClone() ?? 1, ["organizationalUnitId"] = line["organizationalUnitId"]?.DeepClone() }).ToArray()) }, null);
            case "getRecurringAppendixOccurrenceDates":
                return new JsonArray(Dates(sent).Take(12).Select(date => (JsonNode)date.ToString("yyyy-MM-ddT00:00:00")).ToArray());
            case "runRecurringAppendix":
                return shapes.Answer(type, Run(store, sent), null);
            case "skipRecurringAppendixOccurrence":
                var skipped = Next(store, sent) is { } next ? Occurrence(store, sent, next, Skipped) : null;
                return shapes.Answer(type, new JsonObject { ["resultCode"] = skipped is null ? 2 : 1 }, null); // NoNextOccurrence, Skipped
            case "getRecurringAppendixOccurrence":
                return shapes.Answer(type, store.All(Occurrences).FirstOrDefault(o => Shapes.Number(o["templateId"]) == Template(sent)
                    && Shapes.Time(o["occurrenceDate"])?.Date == Shapes.Time(Shapes.Get(sent, "occurrenceDate"))?.Date), null);
            case "getRecurringAppendixOccurrencePage":
                var occurrences = store.Filter(Occurrences, sent);
                return shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(occurrences, sent).Select(o => o.DeepClone()).ToArray()), ["overallEntryCount"] = occurrences.Count }, null);
            case "getActorUnsettledInfosPage":
                var actors = Open(store, sent).GroupBy(e => Shapes.Number(e["actorId"])).Select(actor => new JsonObject
                    { ["actorId"] = actor.Key, ["organizationalUnitId"] = actor.First()["organizationalUnitId"]?.DeepClone(), ["unsettledAmount"] = actor.Sum(e => Amounts.Number(e["remainingAmount"])) }).ToList();
                return shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(actors, sent).ToArray<JsonNode>()), ["overallEntryCount"] = actors.Count }, null);
            case "getActorFinancialSummaryPage":
                var balance = 0m;
                var actorEntries = store.Filter(Entries, sent).Where(e => Shapes.Number(e["actorId"]) is not null).OrderBy(e => Shapes.Time(e["financialDate"])).ThenBy(Store.IdOf)
                    .Select(e => { var entry = (JsonObject)e.DeepClone(); entry["balance"] = balance += Amounts.Number(e["amount"]); return entry; }).ToList();
                return shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(actorEntries, sent).ToArray<JsonNode>()), ["overallEntryCount"] = actorEntries.Count }, null);
            case "getUnsettledFinancialEntriesPage":
                var open = Open(store, sent);
                return shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(open, sent).Select(e => e.DeepClone()).ToArray()), ["overallEntryCount"] = open.Count }, null);
            case "getFinancialAccountBalance":
                return shapes.Answer(type, new JsonObject { ["balance"] = store.All(Entries).Where(e => Shapes.Number(e["financialAccountId"]) == Shapes.Number(Shapes.Get(sent, "accountId"))).Sum(e => Amounts.Number(e["amount"])) }, null);
            case "getEntrySettlementRelationsForActor":
                return new JsonObject { ["resultCode"] = 0, ["value"] = new JsonArray(store.Filter(Settled, sent).Select(r => r.DeepClone()).ToArray()) };
            case "performEntriesSettlement":
                var pairs = (Shapes.Unwrap(Shapes.Get(sent, "newSettlements")) as JsonArray ?? []).OfType<JsonObject>()
                    .Select(p => (One: store.Find(Entries, Shapes.Number(p["entry1Id"]) ?? 0), Other: store.Find(Entries, Shapes.Number(p["entry2Id"]) ?? 0), Amount: Amounts.Number(p["amount"]))).ToList();
                var code = pairs.Any(p => p.One is null || p.Other is null || Math.Sign(Amounts.Number(p.One["amount"])) == Math.Sign(Amounts.Number(p.Other["amount"]))) ? SameSign
                    : pairs.Any(p => Shapes.Number(p.One!["actorId"]) != Shapes.Number(p.Other!["actorId"])) ? DifferentActor
                    : pairs.Any(p => Shapes.Number(p.One!["entryKind"]) != Shapes.Number(p.Other!["entryKind"])) ? DifferentEntryKind : 1; // Success
                if (code == 1) foreach (var (one, other, amount) in pairs) Settle(store, one!, other!, amount);
                return shapes.Answer(type, new JsonObject { ["code"] = code, ["entryIds"] = new JsonArray(pairs.SelectMany(p => new[] { p.One?["id"]?.DeepClone(), p.Other?["id"]?.DeepClone() }).ToArray()) }, null);
            case "performAutomaticSettlement":
                return shapes.Answer(type, new JsonObject { ["actorResults"] = Settle(store, (Shapes.Unwrap(Shapes.Get(sent, "actorIds")) as JsonArray ?? []).Select(Shapes.Number).ToList(), null) }, null);
            case "performDueEntriesAutomaticSettlement":
                return shapes.Answer(type, new JsonObject { ["automaticSettlementActorResults"] = Settle(store, [], 2) }, null); // Debtor
            case "getDueDebtorEntriesPage":
                var due = Due(store, sent).Select(e => new JsonObject
                {
                    ["maxEntryId"] = Store.IdOf(e), ["actorId"] = e["actorId"]?.DeepClone(), ["appendixNumber"] = e["appendixNo"]?.DeepClone(), ["invoiceIdentifier"] = e["invoiceIdentifier"]?.DeepClone(),
                    ["financialDate"] = e["financialDate"]?.DeepClone(), ["initialDueDate"] = e["dueDate"]?.DeepClone(), ["currentDueDate"] = e["dueDate"]?.DeepClone(),
                    ["nextReminderDate"] = e["dueDate"]?.DeepClone(), ["amount"] = e["amount"]?.DeepClone(), ["remainingAmount"] = e["remainingAmount"]?.DeepClone(),
                    ["financialAccountId"] = e["financialAccountId"]?.DeepClone(), ["organizationalUnitId"] = e["organizationalUnitId"]?.DeepClone(),
                    ["lastReminderKind"] = e["lastReminderKind"]?.DeepClone(), ["currentReminderKind"] = (Shapes.Number(e["lastReminderKind"]) ?? 0) * 2 + 1, // NoReminder, Reminder1, …
                    ["hasLaterUnsettledPayment"] = store.All(Entries).Any(p => Shapes.Number(p["entryKind"]) == 2 && Shapes.Number(p["actorId"]) == Shapes.Number(e["actorId"])
                        && Amounts.Number(p["remainingAmount"]) < 0 && Shapes.Time(p["financialDate"]) >= Shapes.Time(e["financialDate"])),
                }).ToList();
                return shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(due, sent).ToArray<JsonNode>()), ["overallEntryCount"] = due.Count }, null);
            case "performReminder":
                var chosen = (Shapes.Unwrap(Shapes.Get(sent, "idsToInclude")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                var performed = Due(store, []).Where(e => chosen.Contains(Store.IdOf(e))).GroupBy(e => Shapes.Number(e["actorId"])).Select(debtor =>
                {
                    var operation = store.Keep(Reminders, new JsonObject { ["actorId"] = debtor.Key, ["executedAt"] = DateTimeOffset.Now, ["organizationalUnitId"] = debtor.First()["organizationalUnitId"]?.DeepClone() });
                    operation["entries"] = new JsonArray(debtor.Select(e =>
                    {
                        e["lastReminderKind"] = Math.Min(3, (Shapes.Number(e["lastReminderKind"]) ?? 0) + 1); // DebtorReminderKind: Reminder1 … Reminder3
                        return (JsonNode)new JsonObject { ["id"] = Store.IdOf(e), ["operationId"] = Store.IdOf(operation), ["remainingAmount"] = e["remainingAmount"]?.DeepClone(),
                            ["reminderKind"] = e["lastReminderKind"]?.DeepClone(), ["entries"] = new JsonArray(e.DeepClone()),
                            ["reminderAppendix"] = new JsonObject { ["appendixNo"] = e["appendixNo"]?.DeepClone() } }; // no fee is booked: the entry's own
                    }).ToArray());
                    return operation.DeepClone();
                }).ToArray();
                return shapes.Answer(type, new JsonObject { ["kind"] = performed.Length == 0 ? 3 : 1, ["performedReminders"] = new JsonArray(performed) }, null); // NothingToProcess, Success
            case "getDebtorReminderOperationsPage":
                var operations = store.Filter(Reminders, sent);
                return shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(operations, sent).Select(o => o.DeepClone()).ToArray()), ["overallEntryCount"] = operations.Count }, null);
            case "startInterestCalculation":
                return shapes.Answer(type, Interest(store, sent), null);
            case "getFinancialEntryInterestHistoricRecordsPage":
                var interests = store.Filter(Interests, sent);
                return shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(interests, sent).Select(i => i.DeepClone()).ToArray()), ["overallEntryCount"] = interests.Count }, null);
            case "reverseAppendixEntries":
                var reversed = store.All(Entries).Where(e => Shapes.Number(e["appendixNo"]) == Shapes.Number(Shapes.Get(sent, "appendixNumber"))).ToList();
                if (reversed.Count == 0 || reversed.Any(e => e["isReversed"] is not null)) return shapes.Answer(type, new JsonObject { ["code"] = reversed.Count == 0 ? 3 : 2 }, null); // NothingToReverse, AlreadyReversed
                var reversal = NextAppendixNo(store);
                foreach (var entry in reversed)
                {
                    Store.Stamp(store.Keep(Lines, new JsonObject { ["draftId"] = draftId, ["appendixNo"] = reversal, ["accountId"] = entry["financialAccountId"]?.DeepClone(),
                        ["amount"] = -Amounts.Number(entry["amount"]), ["description"] = entry["description"]?.DeepClone(), ["entryTypeKind"] = entry["entryKind"]?.DeepClone(),
                        ["actorId"] = entry["actorId"]?.DeepClone(), ["financialDate"] = entry["financialDate"]?.DeepClone(), ["organizationalUnitId"] = entry["organizationalUnitId"]?.DeepClone() }), true, store.SignedIn);
                    entry["isReversed"] = true;
                }
                return shapes.Answer(type, new JsonObject { ["code"] = 1 }, null); // Success
            case "retryInvoiceAccountingBooking" or "rebookInvoiceAccounting":
                var invoice = store.Find("financial/invoice", Shapes.Number(Shapes.Get(sent, "invoiceId")) ?? 0);
                // A retry answers its code itself, a rebooking a result with it.
                JsonNode? Code(int code) => operation.StartsWith("retry") ? code : shapes.Answer(type, new JsonObject { ["code"] = code }, null);
                if ((int)Amounts.Number(invoice?["state"]) is not (>= 3 and not 5)) return Code(2); // IncorrectState: not booked
                if (operation.StartsWith("retry") && invoice!["accountingAppendixNumber"] is not null) return Code(4); // AlreadyHaveAppendixNo
                Rebook(store, invoice!);
                return Code(1); // Success
            case "repairInvoice":
                var parts = Shapes.Number(Shapes.Get(sent, "partsToRepair")) ?? 0; // InvoicePartsToRepair: 1 organization identifier, 2 EAN
                var repaired = store.Find("financial/invoice", Shapes.Number(Shapes.Get(sent, "invoiceId")) ?? 0);
                foreach (var party in new[] { repaired?["customer"], repaired?["otherPayer"] }.OfType<JsonObject>())
                    if (store.Find("actors/actor", Shapes.Number(party["actorId"]) ?? 0) is { } kept)
                    {
                        if ((parts & 1) != 0) party["organizationIdentifier"] = kept["organizationFieldset"]?["organizationalIdentifier"]?.DeepClone();
                        if ((parts & 2) != 0) party["ean"] = kept["ean"]?.DeepClone();
                    }
                return null;
            case "rebookInvoices":
                var included = (Shapes.Unwrap((Shapes.Unwrap(Shapes.Get(sent, "selectedIds")) as JsonObject)?["includeIds"]) as JsonArray ?? []).Select(Shapes.Number).ToList();
                var selected = store.All("financial/invoice").Where(i => included.Contains(Store.IdOf(i)) && i["accountingAppendixNumber"] is not null).ToList();
                foreach (var each in selected) Rebook(store, each);
                return shapes.Answer(type, new JsonObject { ["kind"] = selected.Count == 0 ? 2 : 1, ["bulkGuid"] = selected.Count == 0 ? null : Guid.NewGuid().ToString() }, null); // NothingToRebook, Success
            case "validateInvoicesForOutgoingPayment" or "generateOutgoingPaymentFromEntries":
                var identifiers = operation.StartsWith("validate") ? (Shapes.Unwrap(Shapes.Get(sent, "invoiceIdentifiers")) as JsonArray ?? []).Select(i => (string?)i).ToList()
                    : (Shapes.Get(sent, "paymentEntriesDetails") as JsonArray ?? []).OfType<JsonObject>().Select(d => (string?)Shapes.Unwrap(d["invoiceIdentifier"])).Where(i => i is not null).ToList();
                var payable = identifiers.Select(i => (Identifier: i, Invoice: store.All("financial/purchaseInvoice").FirstOrDefault(pi => (string?)Shapes.Unwrap(pi["supplierReference"]) == i || (string?)pi["identifier"] == i))).ToList();
                var refused = payable.Where(p => p.Invoice is null || Amounts.Number(p.Invoice["state"]) != 4 || p.Invoice["isBannedFromOutgoingPayments"]?.GetValue<bool>() == true).ToList(); // Booked
                var errors = refused.Count == 0 ? new JsonArray() : new JsonArray(new JsonObject { ["kind"] = refused.Any(r => r.Invoice is null) ? 9 : 7, // InvoicesNotFound, InvoiceHasInvalidState
                    ["invoiceIds"] = new JsonArray(refused.Where(r => r.Invoice is not null).Select(r => (JsonNode?)Store.IdOf(r.Invoice!)).ToArray()),
                    ["notFoundInvoiceIdentifiers"] = new JsonArray(refused.Where(r => r.Invoice is null).Select(r => (JsonNode?)r.Identifier).ToArray()) });
                if (operation.StartsWith("validate")) return shapes.Answer(type, new JsonObject { ["isSuccess"] = refused.Count == 0, ["errorResults"] = errors }, null);
                if (refused.Count > 0) return shapes.Answer(type, (JsonObject)errors[0]!.DeepClone(), null);
                var payment = store.Keep("financial/outgoingPayment", new JsonObject { ["invoiceIds"] = new JsonArray(payable.Select(p => (JsonNode?)Store.IdOf(p.Invoice!)).ToArray()),
                    ["agentProfileId"] = Shapes.Get(sent, "agentProfileId")?.DeepClone() });
                Store.Stamp(payment, true, store.SignedIn);
                foreach (var (_, paid) in payable) paid!["state"] = 6; // PaymentInProgress
                return shapes.Answer(type, new JsonObject { ["kind"] = 1, ["outgoingPaymentIds"] = new JsonArray(Store.IdOf(payment)), ["invoiceIds"] = payment["invoiceIds"]!.DeepClone() }, null);
            default:
                var found = store.Filter(Entries, sent);
                return shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(found, sent).Select(e => e.DeepClone()).ToArray()), ["overallEntryCount"] = found.Count }, null);
        }
    }

    /// <summary>The next appendix number: one past the highest of the draft lines and the booked entries.</summary>
    internal static int NextAppendixNo(Store store) => store.All(Lines).Concat(store.All(Entries)).Select(e => Shapes.Number(e["appendixNo"]) ?? 0).DefaultIfEmpty().Max() + 1;

    /// <summary>A draft line names the appendix of its number (Appendix) and reads as the entry type of its kind ("entryTypeKind").</summary>
    internal static void NameLine(Store store, JsonObject line) =>
        (line["appendixId"], line["entryType"]) = (Appendix(store, Shapes.Number(line["appendixNo"]), line)?["id"]?.DeepClone(), new JsonObject { ["kind"] = line["entryTypeKind"]?.DeepClone() ?? 1 });

    /// <summary>The appendix of the number: the one kept (one that a draft line, <paramref name="line"/>, names is kept from then
    /// on), else one kept now for the booked entries of the number (a purchase invoice's), which then name it; else null.</summary>
    internal static JsonObject? Appendix(Store store, int? number, JsonObject? line)
    {
        var entries = store.All(Entries).Where(e => e["appendixId"] is null && Shapes.Number(e["appendixNo"]) == number).ToList();
        if (store.All("accounting/appendix").FirstOrDefault(a => Shapes.Number(a["appendixNo"]) == number) is not { } appendix)
        {
            if ((line ?? entries.FirstOrDefault()) is not { } first) return null;
            appendix = store.Keep("accounting/appendix", new JsonObject { ["appendixNo"] = number, ["draftId"] = first["draftId"]?.DeepClone(), ["organizationalUnitId"] = first["organizationalUnitId"]?.DeepClone() });
            Store.Stamp(appendix, true, store.SignedIn);
        }
        foreach (var entry in entries) entry["appendixId"] = Store.IdOf(appendix);
        return appendix;
    }

    /// <summary>The kept financial account of the number, else null.</summary>
    internal static JsonObject? AccountNumbered(Store store, int? number) => store.All(Accounts).FirstOrDefault(a => Shapes.Number(a["number"]) == number);

    private static JsonObject? Requisition(Store store, string key, JsonObject sent) => store.Find(key, Shapes.Number(Shapes.Get(sent, "requisitionId")) ?? 0);

    /// <summary>The draft's lines, of the appendices named (all where none are).</summary>
    private static List<JsonObject> Of(Store store, int draftId, ICollection<int?>? appendices) =>
        store.All(Lines).Where(line => Shapes.Number(line["draftId"]) == draftId && (appendices is null || appendices.Contains(Shapes.Number(line["appendixNo"])))).ToList();

    /// <summary>What an appendix's lines leave unbalanced: their sum (as the draft editor counts it), but a line's with a
    /// contra account, which books both sides itself.</summary>
    private static decimal Sum(IEnumerable<JsonObject> lines) => lines.Where(line => Shapes.Number(line["contraAccountId"]) is null).Sum(line => Amounts.Number(line["amount"]));

    /// <summary>A ValidateAppendixResult per appendix of the draft's lines (of those named): valid when it balances, else
    /// naming each of its lines.</summary>
    private static JsonArray Results(Store store, int draftId, ICollection<int?>? appendices) =>
        new(Of(store, draftId, appendices).GroupBy(line => Shapes.Number(line["appendixNo"])).OrderBy(appendix => appendix.Key).Select(appendix => (JsonNode)new JsonObject
        {
            ["appendixNo"] = appendix.Key, ["isSuccess"] = Sum(appendix) == 0,
            ["byDateResults"] = Sum(appendix) == 0 ? new JsonArray() : new JsonArray(appendix.Select(line => (JsonNode)new JsonObject { ["appendixNo"] = appendix.Key, ["resultCode"] = AmountDifference,
                ["amountDifference"] = Sum(appendix), ["financialDate"] = line["financialDate"]?.DeepClone(), ["draftEntry"] = new JsonObject { ["draftEntryId"] = Store.IdOf(line) } }).ToArray()),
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
            var appendix = Appendix(store, Shapes.Number(line["appendixNo"]), line)!;
            store.AddLine(appendix, "entries", line); // its booked lines, which a template made from it holds
            JsonObject Entry(int? account, decimal amount, int? vatTypeId, int? kind) => store.Keep(Entries, new JsonObject
            {
                ["financialAccountId"] = account, ["amount"] = amount, ["vatTypeId"] = vatTypeId, ["entryType"] = new JsonObject { ["kind"] = kind ?? 1 }, ["entryKind"] = kind ?? 1,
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
            // The line's entry is settled against the entries its planned settlements name, as a settlement does.
            foreach (var planned in (line["plannedSettlements"] as JsonArray ?? []).OfType<JsonObject>())
                if (store.Find(Entries, Shapes.Number(planned["entryId"]) ?? 0) is { } settled) Settle(store, booked[^1], settled, Amounts.Number(planned["amount"]));
            if (vat != 0) booked.Add(Entry(Shapes.Number(vatType?["accountId"]), vat, Shapes.Number(vatType?["id"]), null));
            if (Shapes.Number(line["contraAccountId"]) is { } contra) booked.Add(Entry(contra, -amount, null, Shapes.Number(line["contraEntryTypeKind"])));
        }
        (operation["count"], operation["amount"]) = (booked.Count, booked.Where(e => Amounts.Number(e["amount"]) > 0).Sum(e => Amounts.Number(e["amount"])));
        store.Remove(Lines, lines);
        return new JsonObject { ["resultCode"] = valid.Count == results.Count ? Success : PartlyBooked, ["bookingOperationId"] = Store.IdOf(operation), ["appendixResults"] = results };
    }

    /// <summary>Books an invoice or a purchase invoice (once) under the next appendix number, which it then names
    /// ("accountingAppendixNumber"): a purchase invoice's lines on their stock accounts and their VAT on the VAT type's
    /// account, the whole on the supplier's creditor entry; an invoice's lines the other way on the sales account (the
    /// account for sales, "purposeKind" Sale) and their VAT on its VAT type's account, the whole on the customer's debtor
    /// entry, due on the invoice's due date.</summary>
    public static void Book(Store store, JsonObject invoice, bool purchase)
    {
        if (invoice["accountingAppendixNumber"] is not null) return;
        var appendixNo = NextAppendixNo(store);
        var (unit, sign, kind) = (Shapes.Number(invoice["organizationalUnitId"]), purchase ? 1 : -1, purchase ? 3 : 2); // Creditor, Debtor
        var actor = Shapes.Number((purchase ? invoice["supplier"] : invoice["customer"])?["actorId"]) ?? Shapes.Number(invoice["customerActorId"]);
        JsonObject Entry(int? account, decimal amount, bool owed = false) => store.Keep(Entries, new JsonObject
        {
            ["financialAccountId"] = account, ["amount"] = amount, ["entryType"] = new JsonObject { ["kind"] = owed ? kind : 1 }, ["entryKind"] = owed ? kind : 1,
            ["actorId"] = owed ? actor : null, ["remainingAmount"] = owed ? amount : null, ["dueDate"] = owed ? Shapes.Unwrap(invoice[purchase ? "paymentDate" : "paymentDueDate"])?.DeepClone() : null,
            ["appendixNo"] = appendixNo, ["bookedAt"] = DateTimeOffset.Now, ["financialDate"] = Shapes.Unwrap(invoice["invoiceDate"])?.DeepClone() ?? DateTimeOffset.Now.Date.ToString("yyyy-MM-ddT00:00:00"),
            ["organizationalUnitId"] = unit, ["description"] = $"{(purchase ? "Købsfaktura" : "Faktura")} {invoice["identifier"]}",
            ["invoiceIdentifier"] = Shapes.Unwrap(purchase ? invoice["supplierReference"] : invoice["identifier"])?.DeepClone(),
        });
        var sales = store.All(Accounts).FirstOrDefault(a => Shapes.Number(a["purposeKind"]) == 5); // FinancialAccountPurposeKind.Sale
        decimal total = 0;
        foreach (var line in (invoice[purchase ? "purchaseInvoiceItems" : "invoiceItems"] as JsonArray ?? []).OfType<JsonObject>())
        {
            var data = line["financialData"] as JsonObject ?? [];
            var net = Amounts.Number(line[purchase ? "amount" : "amountWithoutVat"]);
            var vat = purchase ? Shapes.Flag(line["isExemptVat"]) ? 0 : Math.Round(net * Amounts.Number(data["vatRate"]) / 100, 2, MidpointRounding.AwayFromZero) : Amounts.Number(line["vatAmount"]);
            var number = Shapes.Number(data["stockAccountNumber"]) ?? Shapes.Number(data["additionStockAccountNumber"]);
            Entry(purchase ? Store.IdOf(AccountNumbered(store, number) ?? []) ?? number : Store.IdOf(sales ?? []), sign * net);
            if (vat != 0) Entry(Shapes.Number(store.Find("accounting/vatType", Shapes.Number(purchase ? data["vatTypeId"] : sales?["vatTypeId"]) ?? 0)?["accountId"]), sign * vat);
            total += net + vat;
        }
        var setup = store.All("accounting/financialSetup").FirstOrDefault(s => Shapes.Number(s["organizationalUnitId"]) == unit);
        Entry(Shapes.Number(setup?[purchase ? "defaultSupplierAccountId" : "defaultCustomerAccountId"]), -sign * total, true);
        invoice["accountingAppendixNumber"] = appendixNo;
    }

    /// <summary>Books an invoice again: the entries of its appendix leave the books and it is booked anew.</summary>
    private static void Rebook(Store store, JsonObject invoice)
    {
        store.Remove(Entries, store.All(Entries).Where(e => e["appendixNo"] is not null && Shapes.Number(e["appendixNo"]) == Shapes.Number(invoice["accountingAppendixNumber"])));
        invoice.Remove("accountingAppendixNumber");
        Book(store, invoice, false);
        invoice["reBookedAt"] = DateTimeOffset.Now;
    }

    /// <summary>The booked entries of the kind asked ("entryKind") with something remaining, of the units asked.</summary>
    private static List<JsonObject> Open(Store store, JsonObject sent) =>
        store.Filter(Entries, sent).Where(e => Amounts.Number(e["remainingAmount"]) != 0).ToList();

    /// <summary>Settles the open entries of the actors named (all where none are; of the kind given, else any) against each
    /// other: each debit against the credits of the same actor and kind, oldest first. A PerformAutomaticSettlementActorResult
    /// per actor.</summary>
    private static JsonArray Settle(Store store, List<int?> actors, int? kind)
    {
        var groups = store.All(Entries).Where(e => Amounts.Number(e["remainingAmount"]) != 0 && (actors.Count == 0 || actors.Contains(Shapes.Number(e["actorId"])))
            && (kind is null || Shapes.Number(e["entryKind"]) == kind)).GroupBy(e => (Actor: Shapes.Number(e["actorId"]), Kind: Shapes.Number(e["entryKind"]))).ToList();
        foreach (var group in groups)
        {
            var debits = group.Where(e => Amounts.Number(e["remainingAmount"]) > 0).ToList();
            foreach (var credit in group.Where(e => Amounts.Number(e["remainingAmount"]) < 0))
            foreach (var debit in debits.Where(e => Amounts.Number(e["remainingAmount"]) > 0 && Amounts.Number(credit["remainingAmount"]) < 0))
                Settle(store, debit, credit, Math.Min(Amounts.Number(debit["remainingAmount"]), -Amounts.Number(credit["remainingAmount"])) * (group.Key.Kind == 3 ? -1 : 1));
        }
        return new JsonArray((actors.Count > 0 ? actors : groups.Select(g => g.Key.Actor).Distinct()).Select(actor => (JsonNode)new JsonObject { ["actorId"] = actor, ["isSuccess"] = true }).ToArray());
    }

    /// <summary>The debtor entries past their due date with something remaining, of the units the filter sent names.</summary>
    private static List<JsonObject> Due(Store store, JsonObject sent)
    {
        var units = (Shapes.Unwrap(Shapes.Get(Shapes.Unwrap(Shapes.Get(sent, "filter")) as JsonObject ?? [], "organizationalUnitIds")) as JsonArray ?? []).Select(Shapes.Number).ToList();
        return store.All(Entries).Where(e => Shapes.Number(e["entryKind"]) == 2 && Amounts.Number(e["remainingAmount"]) > 0 && Shapes.Time(e["dueDate"]) < DateTimeOffset.Now.Date
            && (units.Count == 0 || units.Contains(Shapes.Number(e["organizationalUnitId"])))).ToList();
    }

    /// <summary>An interest run, done at once (a StartInterestCalculationResult): each overdue debtor entry of the customers sent (not
    /// one before the date excluded) gets the rate sent a month for the days it is overdue (at least the minimum), kept as an
    /// interest record of the run and put, as an appendix of the next number, in the draft sent: on the customer's debtor account
    /// against the financial setup's interest account. The run ("accounting/interestCalculation") is its own status, each debtor processed.</summary>
    private static JsonObject Interest(Store store, JsonObject sent)
    {
        var (customers, rate, today) = ((Shapes.Unwrap(Shapes.Get(sent, "customerIds")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet(), Amounts.Number(Shapes.Get(sent, "defaultRate")), DateTimeOffset.Now.Date);
        var lines = Due(store, []).Where(e => customers.Contains(Shapes.Number(e["actorId"])) && !(Shapes.Time(e["financialDate"]) < Shapes.Time(Shapes.Get(sent, "excludeEntriesEarlierThan"))))
            .Select(e => (Entry: e, Share: Math.Round((decimal)(today - Shapes.Time(e["dueDate"])!.Value.Date).TotalDays / 30, 4)))
            .Select(it => (it.Entry, it.Share, Amount: Math.Round(Amounts.Number(it.Entry["remainingAmount"]) * rate / 100 * it.Share, 2, MidpointRounding.AwayFromZero)))
            .Where(it => it.Amount > 0 && it.Amount >= Amounts.Number(Shapes.Get(sent, "minimumAmount"))).ToList();
        if (lines.Count == 0) return new JsonObject { ["kind"] = 2 }; // NoDebtors
        var debtors = lines.Select(it => Shapes.Number(it.Entry["actorId"])).Distinct().Count();
        var run = store.Keep(Runs, new JsonObject { ["draftId"] = Shapes.Get(sent, "draftId")?.DeepClone(), ["defaultRate"] = rate, ["minimumAmount"] = Shapes.Get(sent, "minimumAmount")?.DeepClone(),
            ["excludeEntriesEarlierThan"] = Shapes.Unwrap(Shapes.Get(sent, "excludeEntriesEarlierThan"))?.DeepClone(), ["state"] = 2, ["totalCount"] = debtors, ["processedCount"] = debtors, ["failedCount"] = 0, // BulkOperationState.Completed
            ["userId"] = store.SignedIn, ["userName"] = store.Find("security/user", store.SignedIn ?? 0)?["displayName"]?.DeepClone() });
        run["operationId"] = Store.IdOf(run);
        Store.Stamp(run, true, store.SignedIn);
        var appendixNo = NextAppendixNo(store);
        foreach (var (entry, share, amount) in lines)
        {
            var setup = store.All("accounting/financialSetup").FirstOrDefault(s => Shapes.Number(s["organizationalUnitId"]) == Shapes.Number(entry["organizationalUnitId"]));
            var line = store.Keep(Lines, new JsonObject { ["draftId"] = run["draftId"]?.DeepClone(), ["appendixNo"] = appendixNo, ["accountId"] = setup?["defaultCustomerAccountId"]?.DeepClone(),
                ["contraAccountId"] = setup?["interestAccountId"]?.DeepClone(), ["actorId"] = entry["actorId"]?.DeepClone(), ["amount"] = amount, ["entryTypeKind"] = 2, // Debtor
                ["description"] = $"Renter, {entry["description"]}", ["financialDate"] = today.ToString("yyyy-MM-ddT00:00:00"), ["organizationalUnitId"] = entry["organizationalUnitId"]?.DeepClone() });
            Store.Stamp(line, true, store.SignedIn);
            store.Keep(Interests, new JsonObject { ["runId"] = Store.IdOf(run), ["financialEntryId"] = Store.IdOf(entry), ["financialEntry"] = entry.DeepClone(), ["remainingAmount"] = entry["remainingAmount"]?.DeepClone(),
                ["interestRate"] = rate, ["interestPeriodShare"] = share, ["interestAmount"] = amount, ["interestPeriodEndDate"] = today.ToString("yyyy-MM-ddT00:00:00"),
                ["interestDraftEntry"] = new JsonObject { ["id"] = Store.IdOf(line), ["appendix"] = new JsonObject { ["appendixNo"] = appendixNo } } });
        }
        return new JsonObject { ["kind"] = 1, ["requisitionId"] = Store.IdOf(run) }; // Success
    }

    /// <summary>Keeps the settlement of <paramref name="amount"/> (signed by the kind: a creditor's negative) between two
    /// entries and takes it off what remains of each.</summary>
    internal static void Settle(Store store, JsonObject one, JsonObject other, decimal amount)
    {
        store.Keep(Settled, new JsonObject { ["actorId"] = one["actorId"]?.DeepClone(), ["entryKind"] = one["entryKind"]?.DeepClone(),
            ["entry1Id"] = Store.IdOf(one), ["entry2Id"] = Store.IdOf(other), ["settledAmount"] = amount });
        foreach (var entry in new[] { one, other })
            entry["remainingAmount"] = Amounts.Number(entry["remainingAmount"]) - Math.Sign(Amounts.Number(entry["remainingAmount"])) * Math.Abs(amount);
    }

    private static int? Template(JsonObject sent) => Shapes.Number(Shapes.Get(sent, "recurringAppendixTemplateId"));

    /// <summary>The occurrence dates of a template (or of the dates a request sends): every period from the start, on the
    /// day of the month its kind says, until the expiry.</summary>
    private static IEnumerable<DateTime> Dates(JsonObject template)
    {
        var start = Shapes.Time(Shapes.Get(template, "startDate"))?.Date ?? DateTime.Today;
        var expiry = Shapes.Time(Shapes.Get(template, "expiryDate"))?.Date;
        var months = (Shapes.Number(Shapes.Get(template, "periodKind")) ?? 1) switch { 2 => 2, 3 => 3, 4 => 6, 5 => 12, _ => 1 };
        for (var month = new DateTime(start.Year, start.Month, 1); expiry is null || month <= expiry; month = month.AddMonths(months))
        {
            var last = DateTime.DaysInMonth(month.Year, month.Month);
            var date = month.AddDays((Shapes.Number(Shapes.Get(template, "dayOfMonthKind")) switch
                { 2 => 1, 3 => last, _ => Math.Min(Shapes.Number(Shapes.Get(template, "dayOfMonth")) ?? start.Day, last) }) - 1);
            if (expiry is not null && date > expiry) yield break;
            if (date >= start) yield return date;
        }
    }

    /// <summary>The template's next date that no occurrence was run or skipped for, else null.</summary>
    internal static DateTime? Next(Store store, JsonObject sent)
    {
        if (store.Find(Templates, Template(sent) ?? 0) is not { } template) return null;
        var done = store.All(Occurrences).Where(o => Shapes.Number(o["templateId"]) == Template(sent)).Select(o => Shapes.Time(o["occurrenceDate"])?.Date).ToList();
        return Dates(template).Take(1200).Cast<DateTime?>().FirstOrDefault(date => !done.Contains(date));
    }

    /// <summary>Keeps an occurrence of the template on the date, in the state given.</summary>
    private static JsonObject Occurrence(Store store, JsonObject sent, DateTime date, int state, int? appendixNo = null, DateTime? financialDate = null)
    {
        var template = store.Find(Templates, Template(sent) ?? 0)!;
        var occurrence = store.Keep(Occurrences, new JsonObject { ["templateId"] = Template(sent), ["templateDisplayName"] = template["displayName"]?.DeepClone(),
            ["occurrenceDate"] = date.ToString("yyyy-MM-ddT00:00:00"), ["financialDate"] = (financialDate ?? date).ToString("yyyy-MM-ddT00:00:00"), ["state"] = state, ["appendixNo"] = appendixNo,
            ["organizationalUnitId"] = (template["recurringAppendixTemplateLines"] as JsonArray)?.FirstOrDefault()?["organizationalUnitId"]?.DeepClone() });
        (template["lastOccurrenceDate"], template["nextOccurrenceDate"]) = (occurrence["occurrenceDate"]?.DeepClone(), Next(store, sent)?.ToString("yyyy-MM-ddT00:00:00"));
        return occurrence;
    }

    /// <summary>Runs the occurrence asked (else the next): its template's lines as an appendix of the next number in its
    /// draft; one already run only when confirmed again. A RunRecurringAppendixResult.</summary>
    private static JsonObject Run(Store store, JsonObject sent)
    {
        var date = Shapes.Time(Shapes.Get(sent, "occurrenceDate"))?.Date ?? Next(store, sent);
        var financialDate = Shapes.Time(Shapes.Get(sent, "financialDate"))?.Date ?? date;
        JsonObject Result(int code) => new() { ["resultCode"] = code, ["occurrenceDate"] = date?.ToString("yyyy-MM-ddT00:00:00"), ["financialDate"] = financialDate?.ToString("yyyy-MM-ddT00:00:00") };
        if (date is null || store.Find(Templates, Template(sent) ?? 0) is not { } template) return Result(NoNextOccurrence);
        if (store.All(Occurrences).Any(o => Shapes.Number(o["templateId"]) == Template(sent) && Shapes.Time(o["occurrenceDate"])?.Date == date && Shapes.Number(o["state"]) == Generated)
            && Shapes.Unwrap(Shapes.Get(sent, "isRunAgainConfirmed"))?.GetValue<bool>() != true) return Result(AlreadyGenerated);
        var appendixNo = NextAppendixNo(store);
        foreach (var line in (template["recurringAppendixTemplateLines"] as JsonArray ?? []).OfType<JsonObject>())
            Store.Stamp(store.Keep(Lines, new JsonObject
            {
                ["draftId"] = template["draftId"]?.DeepClone(), ["appendixNo"] = appendixNo, ["accountId"] = line["accountId"]?.DeepClone(), ["contraAccountId"] = line["contraAccountId"]?.DeepClone(),
                ["vatTypeId"] = line["vatTypeId"]?.DeepClone(), ["actorId"] = line["actorId"]?.DeepClone(), ["amount"] = line["amount"]?.DeepClone(), ["description"] = line["description"]?.DeepClone(),
                ["entryTypeKind"] = line["entryKind"]?.DeepClone(), ["organizationalUnitId"] = line["organizationalUnitId"]?.DeepClone(), ["financialDate"] = financialDate.Value.ToString("yyyy-MM-ddT00:00:00"),
                ["dueDate"] = Shapes.Number(line["dueDateOffsetDays"]) is { } days ? financialDate.Value.AddDays(days).ToString("yyyy-MM-ddT00:00:00") : null,
            }), true, store.SignedIn);
        Occurrence(store, sent, date.Value, Generated, appendixNo, financialDate);
        return Result(Queued);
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
