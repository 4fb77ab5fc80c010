/*
 * Runs a gateway web app in-process and checks its bookkeeping over HTTP. Each test starts its own
 * app on a free local port, logs in, then posts JSON bodies to the app's api routes. One helper
 * unwraps every answer's envelope. The tests build state step by step (draft lines, bookings,
 * invoices, templates, bank files) and then assert on what later queries return, so the order of
 * calls inside a test matters. Shared helpers create a standard purchase invoice and a standard
 * recurring template, read an invoice back, and change a template line's amount.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The gateway stand-in's bookkeeping rules, posted to as the service clients post (its data file, user "demo").</summary>
public sealed class LedgerTests : IAsyncLifetime
{
    /// <summary>
    /// The app under test is built and started in InitializeAsync and disposed in DisposeAsync. The
    /// null-forgiving initializer only silences the nullable check, because xUnit awaits
    /// InitializeAsync before any test body runs.
    /// </summary>
    private WebApplication _gateway = null!;
    /// <summary>
    /// This client points at the app's own bound address and carries the login token as a default
    /// header, so every request made after setup goes out as the logged-in user.
    /// </summary>
    private HttpClient _http = null!;

    /// <summary>
    /// xUnit makes a new instance of this class for each test and awaits this method first, so each
    /// test gets a freshly built app. The ids and counts the tests expect depend on that fresh
    /// start: the first purchase invoice gets id 2, and booked appendix numbers start at 1.
    /// </summary>
    public async Task InitializeAsync()
    {
        // Port 0 under "--urls" lets the operating system choose a free port. The arguments reach
        // the app as command-line configuration.
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", "../../../../.."]);
        // The bound port is known only after the server has started, so the client can only be
        // made after this await.
        await _gateway.StartAsync();
        // Single() throws unless the app reports exactly one address, which keeps the base address
        // unambiguous.
        _http = new HttpClient { BaseAddress = new Uri(_gateway.Urls.Single()) };
        // Logs in with tenant, user and password "demo". The cast below throws if the answer has
        // no token, which fails setup before the test itself runs.
        var login = await Post("security/authentication/login", new JsonObject { ["tenantDomainName"] = "demo", ["userNameOrEMail"] = "demo", ["password"] = "demo" });
        // The token becomes the entire Authorization header value, with no scheme in front. It
        // stays on the client for every later call.
        _http.DefaultRequestHeaders.Add("Authorization", (string)login!["token"]!);
    }

    /// <summary>
    /// The client is disposed before the app, so no request of the test is still in flight when the
    /// server shuts down.
    /// </summary>
    public async Task DisposeAsync()
    {
        _http.Dispose();
        await _gateway.DisposeAsync();
    }

    /// <summary>
    /// Posts the body as JSON to "api/" plus the route and returns the "value" inside the answer's
    /// "errorOrValue" object. The HTTP status code is never checked. An answer without that
    /// envelope throws at the indexers, so the test fails at that call. The result is null when the
    /// value itself is null, as for an appendix number that doesn't exist.
    /// </summary>
    private async Task<JsonNode?> Post(string route, JsonObject body)
    {
        var answer = await (await _http.PostAsJsonAsync("api/" + route, body)).Content.ReadFromJsonAsync<JsonObject>();
        return answer!["errorOrValue"]!["value"];
    }

    /// <summary>
    /// Appendix 1 holds -1000 on 1000 with VAT type 1 and 1000 on 5600, so it sums to zero.
    /// Appendix 2 is a single line of 8500 and doesn't balance. The booking therefore books only
    /// appendix 1, splitting its -1000 into -800 on 1000 and a -200 VAT entry on 6900. Appendix 2's
    /// line is left in the draft.
    /// </summary>
    [Fact]
    public async Task A_balanced_appendix_is_booked_with_its_vat_line_and_an_unbalanced_one_stays_in_the_draft()
    {
        // Builds one line for draft 1. vatTypeId goes out as an object holding the value, or as
        // JSON null when no VAT type is passed.
        JsonObject Line(int appendix, int account, decimal amount, int? vat = null) => new()
        {
            ["draftId"] = 1, ["appendixNo"] = appendix, ["accountId"] = account, ["amount"] = amount, ["description"] = "x", ["entryTypeKind"] = 1,
            ["financialDate"] = "2026-12-14T00:00:00.000+01:00", ["organizationalUnitId"] = 1, ["vatTypeId"] = vat is null ? null : new JsonObject { ["value"] = vat },
        };
        foreach (var line in new[] { Line(1, 1000, -1000, 1), Line(1, 5600, 1000), Line(2, 2800, 8500) })
            await Post("accounting/draftEntry/createDraftEntry", line);

        // Draft booking runs as a requisition: startDraftBooking answers an id, and the booking
        // result is read back by that id.
        var started = await Post("accounting/draft/startDraftBooking", new JsonObject { ["draftId"] = 1 });
        // DeepClone is needed because a JsonNode can have only one parent. Placing a node that
        // still sits inside the earlier answer into a new object would throw.
        var booking = await Post("accounting/draft/getDraftEntriesBookingRequisition", new JsonObject { ["requisitionId"] = started!["startedRequisitionId"]!.DeepClone() });
        var entries = (await Post("accounting/bookingOperation/getBookingOperationEntriesPage", new JsonObject { ["bookingOperationId"] = booking!["value"]!["bookingResult"]!["bookingOperationId"]!.DeepClone() }))!["entries"]!.AsArray();

        Assert.Equal(5, (int)booking["value"]!["bookingResult"]!["resultCode"]!); // PartlyBooked: appendix 2 does not balance
        Assert.Equal(["1000 -800", "6900 -200", "5600 1000"], entries.Select(e => $"{e!["financialAccount"]!["number"]} {e["amount"]}"));
        // Single() proves that appendix 2's one line is all the draft holds once appendix 1 is
        // booked.
        Assert.Single((await Post("accounting/draftEntry/getDraftEntriesPage", new JsonObject { ["draftId"] = 1 }))!["entries"]!.AsArray());
    }

    /// <summary>
    /// One line of 500 on 1000 with contra account 5800 balances appendix 1 on its own. Booking
    /// writes 500 on 1000 and -500 on 5800. A template made from that appendix keeps the line with
    /// both accounts and the amount.
    /// </summary>
    [Fact]
    public async Task A_line_with_a_contra_account_balances_its_appendix_which_books_both_sides_and_a_template_made_from_it_holds_the_line()
    {
        await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 1, ["accountId"] = 1000, ["amount"] = 500,
            ["contraAccountId"] = new JsonObject { ["value"] = 5800 }, ["entryTypeKind"] = 1, ["organizationalUnitId"] = 1, ["financialDate"] = "2026-12-14T00:00:00.000+01:00" });

        // This route books only the listed appendix numbers and answers the booking operation's id
        // and result code directly, with no requisition step.
        var booked = await Post("accounting/appendix/bookDraftEntriesForAppendixes", new JsonObject { ["draftId"] = 1, ["appendixNumbers"] = new JsonArray(1) });
        var entries = (await Post("accounting/bookingOperation/getBookingOperationEntriesPage", new JsonObject { ["bookingOperationId"] = booked!["bookingOperationId"]!.DeepClone() }))!["entries"]!.AsArray();
        // Here appendixNo is wrapped in an object with a "value" field.
        // bookDraftEntriesForAppendixes takes plain numbers instead.
        var template = await Post("accounting/recurringAppendix/getRecurringAppendixTemplateFromAppendix", new JsonObject { ["appendixNo"] = new JsonObject { ["value"] = 1 } });

        Assert.Equal(1, (int)booked["resultCode"]!); // Success
        Assert.Equal(["1000 500", "5800 -500"], entries.Select(e => $"{e!["financialAccount"]!["number"]} {e["amount"]}"));
        Assert.Equal("1000 5800 500", string.Join(",", template!["value"]!["lines"]!.AsArray().Select(l => $"{l!["accountId"]} {l["contraAccountId"]} {l["amount"]}")));
    }

    /// <summary>
    /// The booked standard purchase invoice becomes appendix 1, and a loose draft line becomes
    /// appendix 2. Lookups by number give the ids that the draft page and the entries page are then
    /// queried by.
    /// </summary>
    [Fact]
    public async Task An_appendix_is_found_by_its_number_with_its_draft_lines_before_booking_and_a_booked_purchase_invoices_with_its_entries()
    {
        // With the fresh start, this booking is appendix 1, which is what Id(1) finds below.
        await Post("financial/purchaseInvoice/bookPurchaseInvoice", new JsonObject { ["purchaseInvoiceId"] = await PurchaseInvoice() });
        // The draft line under appendix 2 is never booked.
        await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 2, ["accountId"] = 2800, ["amount"] = 8500, ["organizationalUnitId"] = 1 });
        // Returns the appendix id for a number. The cast throws if the lookup's value is null.
        async Task<int> Id(int number) => (int)(await Post("accounting/appendix/getAppendixByNumber", new JsonObject { ["appendixNo"] = number }))!["value"]!["id"]!;

        // With includeBooked false the page holds only unbooked draft lines, so appendix 2's
        // single 8500 line is all it returns.
        var lines = (await Post("accounting/draftEntry/getDraftEntriesPage", new JsonObject { ["appendixId"] = await Id(2), ["includeBooked"] = new JsonObject { ["value"] = false } }))!["entries"]!.AsArray();
        // Booked entries are asked for by appendix id here, not by booking operation id.
        var entries = (await Post("accounting/bookingOperation/getBookingOperationEntriesPage", new JsonObject { ["appendixId"] = await Id(1) }))!["entries"]!.AsArray();

        Assert.Equal(8500m, (decimal)lines.Single()!["amount"]!);
        Assert.Equal(4, entries.Count); // the two lines, their VAT and the supplier's whole
        // No appendix 3 exists, so the lookup answers a null value rather than an error.
        Assert.Null((await Post("accounting/appendix/getAppendixByNumber", new JsonObject { ["appendixNo"] = 3 }))!["value"]);
    }
    /// <summary>
    /// The payout is posted raw to a "kept/pos" route outside "api/", and its answer is not read.
    /// The outgoing expense page for unit 1 must then list exactly that payout, with its register's
    /// display name, the operator and the amount.
    /// </summary>
    [Fact]
    public async Task The_payouts_the_sync_server_passes_on_are_the_outgoing_expenses_listed()
    {
        await _http.PostAsJsonAsync("kept/pos/payout", new JsonArray(new JsonObject { ["Amount"] = 87.5, ["Description"] = "Kaffe", ["organizationalUnitId"] = 1,
            ["cashRegister"] = new JsonObject { ["id"] = 1, ["displayName"] = "Kasse 1" }, ["operatorName"] = "Demo user" }));

        var listed = await Post("pointOfSale/outgoingExpense/getOutgoingExpensePage", new JsonObject { ["organizationalUnitIds"] = new JsonArray(1) });

        Assert.Equal("Kaffe Kasse 1 Demo user 87.5", string.Join(",", listed!["entries"]!.AsArray().Select(e => $"{e!["description"]} {e["cashRegister"]!["displayName"]} {e["operatorName"]} {e["amount"]}")));
    }

    /// <summary>
    /// A monthly template set to day 1 and started mid-month falls on the first of each following
    /// month. A run then queues an appendix dated the first of those dates, and its two lines (8500
    /// on 2800 and -8500 on 5610) land in draft 1.
    /// </summary>
    [Fact]
    public async Task A_monthly_template_on_day_1_falls_on_the_firsts_and_a_run_makes_its_appendix_of_the_next_date()
    {
        // Template lines are sent as model updates, and modelType names the kind of change. Both
        // lines use entryKind 1.
        JsonObject Line(int account, decimal amount) => new() { ["modelType"] = "AddRecurringAppendixTemplateLineModelUpdate", ["accountId"] = account, ["amount"] = amount, ["entryKind"] = 1 };
        var id = await Post("accounting/recurringAppendix/createRecurringAppendixTemplate", new JsonObject { ["displayName"] = "Husleje", ["draftId"] = 1, ["periodKind"] = 1,
            ["dayOfMonthKind"] = 1, ["dayOfMonth"] = 1, ["startDate"] = "2026-12-14T00:00:00.000+01:00", ["modelUpdates"] = new JsonArray(Line(2800, 8500), Line(5610, -8500)) });

        // The occurrence dates come from the schedule fields alone, with no template id. Only the
        // first two are checked.
        var dates = await Post("accounting/recurringAppendix/getRecurringAppendixOccurrenceDates", new JsonObject { ["periodKind"] = 1, ["dayOfMonthKind"] = 1, ["dayOfMonth"] = 1, ["startDate"] = "2026-12-14T00:00:00.000+01:00" });
        var run = await Post("accounting/recurringAppendix/runRecurringAppendix", new JsonObject { ["recurringAppendixTemplateId"] = id!["id"]!.DeepClone() });
        var lines = (await Post("accounting/draftEntry/getDraftEntriesPage", new JsonObject { ["draftId"] = 1 }))!["entries"]!.AsArray();

        // [..10] keeps only the date part of each ISO string, so neither time nor offset affects
        // the comparison.
        Assert.Equal(["2027-01-01", "2027-02-01"], dates!.AsArray().Take(2).Select(d => ((string)d!)[..10]));
        Assert.Equal(("2027-01-01", 2), (((string)run!["occurrenceDate"]!)[..10], (int)run["resultCode"]!)); // Queued
        Assert.Equal(["2800 8500 2027-01-01", "5610 -8500 2027-01-01"], lines.Select(l => $"{l!["account"]!["number"]} {l["amount"]} {((string)l["financialDate"]!)[..10]}"));
    }

    /// <summary>
    /// Appendix 1 puts 1000 on 5800 as a kind 2 line for actor 1001, against -1000 on 1000.
    /// Appendix 2 puts -1000 on 5800 as a kind 2 line for 1001, against 1000 on 5610. Once booked,
    /// the two kind 2 entries are open as +1000 then -1000. Settling 1000 between them leaves the
    /// actor with nothing unsettled.
    /// </summary>
    [Fact]
    public async Task A_customers_booked_invoice_and_payment_are_open_until_settled_against_each_other()
    {
        // actorId is wrapped in an object with a "value" field, and entryTypeKind comes from the
        // caller.
        JsonObject Line(int appendix, int account, decimal amount, int kind) => new() { ["draftId"] = 1, ["appendixNo"] = appendix, ["accountId"] = account,
            ["amount"] = amount, ["entryTypeKind"] = kind, ["actorId"] = new JsonObject { ["value"] = 1001 }, ["organizationalUnitId"] = 1 };
        foreach (var line in new[] { Line(1, 5800, 1000, 2), Line(1, 1000, -1000, 1), Line(2, 5800, -1000, 2), Line(2, 5610, 1000, 1) })
            await Post("accounting/draftEntry/createDraftEntry", line);
        await Post("accounting/appendix/bookDraftEntriesForAppendixes", new JsonObject { ["draftId"] = 1, ["appendixNumbers"] = new JsonArray(1, 2) });
        // Each call returns a new filter object selecting kind 2 entries of unit 1.
        JsonObject Unsettled() => new() { ["entryKind"] = 2, ["organizationalUnitIds"] = new JsonArray(1) };

        var open = (await Post("accounting/financialEntry/getUnsettledFinancialEntriesPage", Unsettled()))!["entries"]!.AsArray();
        // The settlement pairs open[0] and open[1] by id for the whole 1000. It relies on the page
        // order that the assertion below confirms.
        var settled = await Post("accounting/entrySettlement/performEntriesSettlement", new JsonObject { ["newSettlements"] = new JsonArray(
            new JsonObject { ["entry1Id"] = open[0]!["id"]!.DeepClone(), ["entry2Id"] = open[1]!["id"]!.DeepClone(), ["amount"] = 1000 }) });

        Assert.Equal(["1000", "-1000"], open.Select(e => e!["amount"]!.ToString()));
        Assert.Equal(1, (int)settled!["code"]!); // Success
        Assert.Empty((await Post("accounting/actorFinancialSummary/getActorUnsettledInfosPage", Unsettled()))!["entries"]!.AsArray());
    }

    /// <summary>
    /// A booked invoice of 35 for customer 1001 leaves one open kind 2 entry. A payment line of -35
    /// on 5800, with contra 5610, carries a planned settlement of 35 against that entry. Booking
    /// its appendix 9 must close both, so the unsettled page ends up empty.
    /// </summary>
    [Fact]
    public async Task A_payment_line_settled_against_an_open_invoice_entry_leaves_both_closed_when_booked()
    {
        // createInvoice answers the new id as a bare number, which the cast reads.
        var invoice = (int)(await Post("financial/invoice/createInvoice", new JsonObject { ["customer"] = new JsonObject { ["actorId"] = 1001 }, ["organizationalUnitId"] = 1,
            ["invoiceItems"] = new JsonArray(new JsonObject { ["quantity"] = 1, ["price"] = 35 }) }))!;
        await Post("financial/invoice/bookInvoice", new JsonObject { ["invoiceId"] = invoice });
        JsonObject Unsettled() => new() { ["entryKind"] = 2, ["organizationalUnitIds"] = new JsonArray(1) };
        // Single() also proves that booking the invoice opened exactly one kind 2 entry in unit 1.
        var open = (await Post("accounting/financialEntry/getUnsettledFinancialEntriesPage", Unsettled()))!["entries"]!.AsArray().Single()!;

        // plannedSettlements is wrapped in a "value" object holding an array of entry id and
        // amount pairs. The contra account goes in the same wrapped form.
        await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 9, ["accountId"] = 5800, ["amount"] = -35, ["entryTypeKind"] = 2,
            ["actorId"] = new JsonObject { ["value"] = 1001 }, ["contraAccountId"] = new JsonObject { ["value"] = 5610 }, ["organizationalUnitId"] = 1,
            ["plannedSettlements"] = new JsonObject { ["value"] = new JsonArray(new JsonObject { ["entryId"] = open["id"]!.DeepClone(), ["amount"] = 35 }) } });
        await Post("accounting/appendix/bookDraftEntriesForAppendixes", new JsonObject { ["draftId"] = 1, ["appendixNumbers"] = new JsonArray(9) });

        Assert.Empty((await Post("accounting/financialEntry/getUnsettledFinancialEntriesPage", Unsettled()))!["entries"]!.AsArray());
    }

    /// <summary>
    /// An invoice of 130 for customer 1001 is booked and then paid through a sale posted to
    /// "kept/pos/sale" with amountToPay 130. Afterwards the customer's booked amount is 0, and no
    /// kind 2 entry is open in any unit, since that query passes no unit filter.
    /// </summary>
    [Fact]
    public async Task An_invoice_paid_at_the_register_settles_its_customers_debtor_entry_and_leaves_his_balance_that_much_lower()
    {
        var invoice = (int)(await Post("financial/invoice/createInvoice", new JsonObject { ["customer"] = new JsonObject { ["actorId"] = 1001 }, ["organizationalUnitId"] = 1,
            ["invoiceItems"] = new JsonArray(new JsonObject { ["quantity"] = 1, ["price"] = 130 }) }))!;
        await Post("financial/invoice/bookInvoice", new JsonObject { ["invoiceId"] = invoice });

        // The sale goes straight through the client, outside "api/", and its answer is not read.
        // The state value 3 is passed as given.
        await _http.PostAsJsonAsync("kept/pos/sale", new JsonArray(new JsonObject { ["state"] = 3, ["organizationalUnitId"] = 1,
            ["invoices"] = new JsonArray(new JsonObject { ["invoiceId"] = invoice, ["amountToPay"] = 130 }) }));

        Assert.Equal(0m, (decimal)(await Post("accounting/actorFinancialSummary/getActorAmount", new JsonObject { ["actorId"] = 1001 }))!["bookedAmount"]!);
        Assert.Empty((await Post("accounting/financialEntry/getUnsettledFinancialEntriesPage", new JsonObject { ["entryKind"] = 2 }))!["entries"]!.AsArray());
    }

    /// <summary>
    /// A new draft gets 6500 on 2800 with contra 5610 in appendix 1, plus -100 on 1000 and 100 on
    /// 5600 in appendix 2. Its info counts three lines. After booking, account 5610 holds only the
    /// contra side of the first line: -6500.
    /// </summary>
    [Fact]
    public async Task A_journal_lists_its_lines_count_and_an_accounts_balance_is_what_is_booked_on_it()
    {
        // createDraft answers the new draft's id as a bare number.
        var draft = (int)(await Post("accounting/draft/createDraft", new JsonObject { ["displayName"] = "Kassekladde", ["organizationalUnitId"] = 1 }))!;
        // Only the 2800 line gets a contra account; the other two send JSON null for it.
        foreach (var (appendix, account, amount) in new[] { (1, 2800, 6500), (2, 1000, -100), (2, 5600, 100) })
            await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = draft, ["appendixNo"] = appendix, ["accountId"] = account, ["amount"] = amount,
                ["contraAccountId"] = account == 2800 ? new JsonObject { ["value"] = 5610 } : null, ["organizationalUnitId"] = 1 });

        // Info is read before booking, while all three lines still sit in the draft. Single()
        // expects one draft for unit 1.
        var infos = (await Post("accounting/draft/getAllDraftsInfo", new JsonObject { ["organizationalUnitId"] = new JsonObject { ["value"] = 1 } }))!.AsArray();
        await Post("accounting/draft/startDraftBooking", new JsonObject { ["draftId"] = draft });
        // The balance is read right after startDraftBooking without waiting on its requisition, so
        // the test expects the booking to be finished by the time that call answers.
        var balance = await Post("accounting/financialEntry/getFinancialAccountBalance", new JsonObject { ["accountId"] = 5610 });

        Assert.Equal(("Kassekladde", 3), ((string)infos.Single()!["draft"]!["displayName"]!, (int)infos[0]!["draftEntriesCount"]!));
        Assert.Equal(-6500m, (decimal)balance!["balance"]!);
    }

    /// <summary>
    /// Customer 1001's booked 1000 on 5800 shows as its total booked amount in the actor list. The
    /// unbooked appendix 2 line of 200 on 5610 shows as that account's movement: primo -1000 plus
    /// 200 gives ultimo -800.
    /// </summary>
    [Fact]
    public async Task A_customers_booked_entries_are_its_balance_in_the_list_and_a_draft_shows_the_bank_accounts_movements()
    {
        // Here actorId is a plain number on the kind 2 line and null on the other, not the wrapped
        // form other tests send.
        foreach (var (account, amount, kind) in new[] { (5800, 1000, 2), (5610, -1000, 1) })
            await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 1, ["accountId"] = account, ["amount"] = amount, ["entryTypeKind"] = kind,
                ["actorId"] = kind == 2 ? 1001 : null, ["organizationalUnitId"] = 1 });
        // Booking makes appendix 1's two lines the opening amounts that the movement query reads
        // as primo.
        await Post("accounting/draft/startDraftBooking", new JsonObject { ["draftId"] = 1 });
        await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 2, ["accountId"] = 5610, ["amount"] = 200, ["organizationalUnitId"] = 1 });

        var customers = (await Post("actors/actor/getActorsPage", new JsonObject { ["roleSystemName"] = new JsonObject { ["value"] = "Customer" }, ["offset"] = 0, ["count"] = 100 }))!["entries"]!.AsArray();
        // With allAccounts false and no grouping by actor, Single() expects only 5610 to be
        // listed, because it is the one account the remaining draft line touches.
        var moved = (await Post("accounting/draft/getAccountsMovements", new JsonObject { ["draftId"] = 1, ["allAccounts"] = false, ["groupByActors"] = false }))!["movements"]!.AsArray().Single()!;

        Assert.Equal(1000m, (decimal)customers.Single(c => (int)c!["id"]! == 1001)!["accountingDataRecord"]!["accountingTotalBookedAmount"]!);
        Assert.Equal("5610 -1000 200 -800", $"{moved["accountNumber"]} {moved["primoAmount"]} {moved["movementsAmount"]} {moved["ultimoAmount"]}");
    }

    /// <summary>
    /// Account 2800 has no VAT type, so its vatType reads as null. Account 2000 reads a VAT type
    /// with id 2.
    /// </summary>
    [Fact]
    public async Task An_account_without_a_vat_type_reads_none_and_one_with_its_own()
    {
        var setup = await Post("accounting/financialAccount/getFinancialAccountsSetup", new JsonObject { ["organizationalUnitIds"] = new JsonArray(1) });
        // The setup answers a list of pairs mapping a metadata record id to accounts; only the
        // first pair's accounts are searched.
        var accounts = setup!["metadataRecordIdToFinancialAccounts"]![0]!["value"]!.AsArray();

        // The ?. lets a missing vatType give null, but 2000 must read exactly 2.
        Assert.Equal((null, 2), (accounts.Single(a => (int)a!["id"]! == 2800)!["vatType"], (int?)accounts.Single(a => (int)a!["id"]! == 2000)!["vatType"]?["id"]));
    }

    /// <summary>
    /// Customer 1001 gets two booked entries, 1000 then -400. The summary lists each one with the
    /// balance up to and including it: 1000, then 1000 - 400 = 600.
    /// </summary>
    [Fact]
    public async Task A_customers_entries_are_its_booked_entries_with_the_balance_up_to_each()
    {
        // Each appendix pairs a kind 2 line for actor 1001 on 5800 with an opposite kind 1 line,
        // so both appendixes balance and book.
        foreach (var (appendix, account, amount, kind) in new[] { (1, 5800, 1000, 2), (1, 1000, -1000, 1), (2, 5800, -400, 2), (2, 5610, 400, 1) })
            await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = appendix, ["accountId"] = account, ["amount"] = amount,
                ["entryTypeKind"] = kind, ["actorId"] = kind == 2 ? new JsonObject { ["value"] = 1001 } : null, ["organizationalUnitId"] = 1 });
        await Post("accounting/appendix/bookDraftEntriesForAppendixes", new JsonObject { ["draftId"] = 1, ["appendixNumbers"] = new JsonArray(1, 2) });

        // An empty filter object is sent; the page is asked for at most 100 rows for actor 1001.
        var page = await Post("accounting/actorFinancialSummary/getActorFinancialSummaryPage", new JsonObject { ["actorId"] = 1001, ["count"] = 100, ["filter"] = new JsonObject() });

        Assert.Equal(["1 1000 1000", "2 -400 600"], page!["entries"]!.AsArray().Select(e => $"{e!["appendixNo"]} {e["amount"]} {e["balance"]}"));
    }

    /// <summary>
    /// Appendix 1 books 1000 on 5610 against -1000 on 1000. The entry page of 5610 must hold just
    /// that 1000, and 2800, which was never booked, must come back empty.
    /// </summary>
    [Fact]
    public async Task An_accounts_entries_are_its_booked_entries_and_an_account_without_any_has_none()
    {
        foreach (var (account, amount) in new[] { (5610, 1000), (1000, -1000) })
            await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 1, ["accountId"] = account, ["amount"] = amount, ["organizationalUnitId"] = 1 });
        await Post("accounting/appendix/bookDraftEntriesForAppendixes", new JsonObject { ["draftId"] = 1, ["appendixNumbers"] = new JsonArray(1) });
        // Pages up to 50 entries of one account in unit 1, with both filters wrapped in "value"
        // objects. Each row nests the entry itself under "entry".
        async Task<JsonArray> Entries(int account) => (await Post("accounting/financialEntry/getFinancialEntryPage", new JsonObject { ["offset"] = 0, ["count"] = 50,
            ["accountId"] = new JsonObject { ["value"] = account }, ["organizationalUnitIds"] = new JsonObject { ["value"] = new JsonArray(1) } }))!["entries"]!.AsArray();

        Assert.Equal(["1000"], (await Entries(5610)).Select(e => e!["entry"]!["amount"]!.ToString()));
        Assert.Empty(await Entries(2800));
    }

    /// <summary>
    /// Customer 1001's 1000 on 5800 is booked with a due date 30 days back. An interest run at rate
    /// 2 into draft 2 yields one line: 1000 × 2 % = 20 on 5800, contra 4000, for actor 1001. The
    /// operation's status reports one item, state 2.
    /// </summary>
    [Fact]
    public async Task An_interest_run_puts_the_interest_of_an_overdue_debtor_entry_in_the_draft_named_and_answers_its_status()
    {
        // The due date is set to local midnight 30 days before today and formatted without an
        // offset, so the entry is overdue whenever the test runs.
        foreach (var (account, amount, kind) in new[] { (5800, 1000, 2), (1000, -1000, 1) })
            await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 1, ["accountId"] = account, ["amount"] = amount, ["entryTypeKind"] = kind,
                ["actorId"] = kind == 2 ? 1001 : null, ["dueDate"] = DateTimeOffset.Now.Date.AddDays(-30).ToString("yyyy-MM-ddT00:00:00"), ["organizationalUnitId"] = 1 });
        await Post("accounting/appendix/bookDraftEntriesForAppendixes", new JsonObject { ["draftId"] = 1, ["appendixNumbers"] = new JsonArray(1) });

        // The run names 1001 as its only customer. minimumAmount 0 keeps even a small interest
        // amount.
        var run = await Post("accounting/interestCalculation/startInterestCalculation", new JsonObject { ["criteriaKind"] = 1, ["customerIds"] = new JsonArray(1001), ["draftId"] = 2, ["defaultRate"] = 2, ["minimumAmount"] = 0 });
        // The status is read by the requisition id that the start answered.
        var status = await Post("accounting/interestCalculation/getInterestCalculationOperationStatus", new JsonObject { ["id"] = run!["requisitionId"]!.DeepClone() });
        var line = (await Post("accounting/draftEntry/getDraftEntriesPage", new JsonObject { ["draftId"] = 2 }))!["entries"]!.AsArray().Single()!;

        Assert.Equal((2, 1), ((int)status!["value"]!["state"]!, (int)status["value"]!["totalCount"]!)); // Completed
        Assert.Equal("5800 4000 1001 20", $"{line["account"]!["number"]} {line["contraAccount"]!["number"]} {line["actorId"]} {line["amount"]}"); // 2 % for a month
    }

    /// <summary>
    /// Creates the standard purchase invoice for supplier 2001 in unit 1 and returns its id. The
    /// first item is 6 at 8.5 with VAT rate 25 and stock account 5700: 51 net, 63.75 with VAT. The
    /// second is 5 at 8 with no financial data, adding 40 without VAT, for a total of 103.75.
    /// </summary>
    private async Task<int> PurchaseInvoice(string reference = "F-1")
    {
        // Creation answers only the id. The items follow in a separate update made of two create
        // model updates.
        var id = (int)(await Post("financial/purchaseInvoice/createPurchaseInvoice", new JsonObject { ["supplierReference"] = reference,
            ["supplier"] = new JsonObject { ["actorId"] = 2001 }, ["organizationalUnitId"] = 1 }))!["purchaseInvoiceId"]!;
        await Post("financial/purchaseInvoice/updatePurchaseInvoice", new JsonObject { ["entityId"] = id, ["modelUpdates"] = new JsonArray(
            new JsonObject { ["modelType"] = "CreatePurchaseInvoiceItemModelUpdate", ["quantity"] = 6, ["price"] = 8.5, ["financialData"] = new JsonObject { ["stockAccountNumber"] = 5700, ["vatRate"] = 25, ["vatTypeId"] = 2 } },
            new JsonObject { ["modelType"] = "CreatePurchaseInvoiceItemModelUpdate", ["quantity"] = 5, ["price"] = 8 }) });
        return id;
    }

    /// <summary>
    /// Reads one purchase invoice by id and returns the envelope's inner value.
    /// </summary>
    private async Task<JsonNode> Read(int invoiceId) => (await Post("financial/purchaseInvoice/getPurchaseInvoice", new JsonObject { ["id"] = invoiceId }))!["value"]!;

    /// <summary>
    /// On a fresh start the first purchase invoice gets id 2 and identifier KF-2. Saving its first
    /// line with quantity 6, the value it already had, leaves total and remaining amount both at
    /// 103.75, and the state stays 1.
    /// </summary>
    [Fact]
    public async Task A_purchase_invoice_made_answers_its_id_is_numbered_in_the_datas_series_and_reads_its_lines_sum_with_vat_as_a_draft_after_a_line_is_saved()
    {
        var id = await PurchaseInvoice();
        // The id of the first item, the one carrying the VAT data.
        var line = (int)(await Read(id))["purchaseInvoiceItems"]![0]!["id"]!;
        await Post("financial/purchaseInvoice/updatePurchaseInvoice", new JsonObject { ["entityId"] = id, ["modelUpdates"] = new JsonArray(
            new JsonObject { ["modelType"] = "ChangePurchaseInvoiceItemModelUpdate", ["itemId"] = line, ["quantity"] = new JsonObject { ["value"] = 6 } }) });

        var invoice = await Read(id);
        Assert.Equal((2, "KF-2", 103.75m, 103.75m, 1), (id, (string)invoice["identifier"]!, (decimal)invoice["totalAmount"]!, (decimal)invoice["remainingAmount"]!, (int)invoice["state"]!)); // Draft
    }

    /// <summary>
    /// Booking the standard invoice succeeds, sets state 4 and records appendix 1. Supplier 2001's
    /// open kind 3 entry is then -103.75, the whole amount including the 12.75 VAT.
    /// </summary>
    [Fact]
    public async Task A_purchase_invoice_booked_succeeds_with_its_appendix_and_its_supplier_owes_the_whole_with_vat()
    {
        var id = await PurchaseInvoice();

        var booked = await Post("financial/purchaseInvoice/bookPurchaseInvoice", new JsonObject { ["purchaseInvoiceId"] = id });
        var owed = (await Post("accounting/financialEntry/getUnsettledFinancialEntriesPage", new JsonObject { ["entryKind"] = 3 }))!["entries"]![0]!;

        // Read is called twice so that state and appendix number each come from a fresh read after
        // the booking.
        Assert.Equal((true, 4, 1), ((bool)booked!["isSuccess"]!, (int)(await Read(id))["state"]!, (int)(await Read(id))["accountingAppendixNumber"]!)); // Booked
        Assert.Equal((2001, -103.75m), ((int)owed["actorId"]!, (decimal)owed["amount"]!));
    }

    /// <summary>
    /// Marking the first item VAT-exempt drops its 12.75 of VAT. The total becomes 51 + 40 = 91,
    /// and the supplier's booked open entry is -91.
    /// </summary>
    [Fact]
    public async Task A_purchase_invoices_line_exempt_from_vat_carries_none_in_its_total_or_its_booking()
    {
        var id = await PurchaseInvoice();
        var line = (int)(await Read(id))["purchaseInvoiceItems"]![0]!["id"]!;
        await Post("financial/purchaseInvoice/updatePurchaseInvoice", new JsonObject { ["entityId"] = id, ["modelUpdates"] = new JsonArray(
            new JsonObject { ["modelType"] = "ChangePurchaseInvoiceItemModelUpdate", ["itemId"] = line, ["isExemptVat"] = new JsonObject { ["value"] = true } }) });
        await Post("financial/purchaseInvoice/bookPurchaseInvoice", new JsonObject { ["purchaseInvoiceId"] = id });

        var owed = (await Post("accounting/financialEntry/getUnsettledFinancialEntriesPage", new JsonObject { ["entryKind"] = 3 }))!["entries"]![0]!;
        Assert.Equal((91m, -91m), ((decimal)(await Read(id))["totalAmount"]!, (decimal)owed["amount"]!)); // 6 × 8,50 and 5 × 8, neither with VAT
    }

    /// <summary>
    /// Both invoices are booked in one call, and then only the second is banned from outgoing
    /// payments. Both read state 4, and the ban flag is true only on the second.
    /// </summary>
    [Fact]
    public async Task Purchase_invoices_named_by_a_list_are_each_booked_and_banned()
    {
        // Tuple elements are evaluated left to right, so "one" is created first and gets the lower
        // id.
        var (one, other) = (await PurchaseInvoice(), await PurchaseInvoice());

        await Post("financial/purchaseInvoice/bookPurchaseInvoices", new JsonObject { ["purchaseInvoiceIds"] = new JsonArray(one, other) });
        await Post("financial/purchaseInvoice/updatePurchaseInvoicesBanState", new JsonObject { ["purchaseInvoiceIds"] = new JsonArray(other), ["isBannedFromOutgoingPayments"] = true });

        // The cast with ?? false reads a missing or null ban flag as false.
        Assert.Equal([(4, false), (4, true)], new[] { await Read(one), await Read(other) }.Select(i => ((int)i["state"]!, (bool?)i["isBannedFromOutgoingPayments"] ?? false)));
    }

    /// <summary>
    /// The invoice's payment kind is set to 2, and it is processed before being moved back. The
    /// move answers kind 1 and the invoice reads state 1 again.
    /// </summary>
    [Fact]
    public async Task A_processed_purchase_invoice_paid_by_bank_goes_back_to_a_draft_with_success()
    {
        var id = await PurchaseInvoice();
        await Post("financial/purchaseInvoice/updatePurchaseInvoice", new JsonObject { ["entityId"] = id, ["modelUpdates"] = new JsonArray(
            new JsonObject { ["modelType"] = "ChangePurchaseInvoiceModelUpdate", ["paymentKind"] = new JsonObject { ["value"] = 2 } }) }); // AccountNumber
        await Post("financial/purchaseInvoice/processPurchaseInvoice", new JsonObject { ["purchaseInvoiceId"] = id });

        var moved = await Post("financial/purchaseInvoice/movePurchaseInvoiceToDraft", new JsonObject { ["purchaseInvoiceId"] = id });

        Assert.Equal((1, 1), ((int)moved!["kind"]!, (int)(await Read(id))["state"]!)); // Success, Draft
    }

    /// <summary>
    /// Stock account 5700, asked for at unit 1, reads VAT rate 25, the same rate the helper puts on
    /// the first item. Booking the invoice writes the last of its five audit logs.
    /// </summary>
    [Fact]
    public async Task A_stock_account_asked_for_at_a_unit_reads_its_vat_and_a_purchase_invoices_log_lists_its_creation_and_steps()
    {
        // The unit id is wrapped in a "value" object.
        var account = await Post("accounting/financialAccount/getFinancialAccountByNumber", new JsonObject { ["number"] = 5700, ["organizationalUnitId"] = new JsonObject { ["value"] = 1 } });
        var id = await PurchaseInvoice();
        await Post("financial/purchaseInvoice/bookPurchaseInvoice", new JsonObject { ["purchaseInvoiceId"] = id });

        var logs = (await Post("financial/purchaseInvoice/getPurchaseInvoiceAuditLogs", new JsonObject { ["hostEntityId"] = id, ["offset"] = 0, ["count"] = 100 }))!["entries"]!.AsArray();

        Assert.Equal(25m, (decimal)account!["value"]!["vatType"]!["rate"]!);
        Assert.Equal([1, 2, 1, 1, 2], logs.Select(l => (int)l!["kind"]!)); // Added, Updated (its lines added) and each line Added, Updated (booked)
        // logs[^1] is the last log, the booking, and it must record state going from 1 to 4.
        Assert.Contains(logs[^1]!["entries"]!.AsArray(), e => $"{e!["columnName"]} {e["originalValue"]} {e["newValue"]}" == "state 1 4");
    }

    /// <summary>
    /// Changing the payment date logs an empty original and the new value as a JSON string with its
    /// quotes. Changing the first item's price logs 8.5 before and 9.5 after.
    /// </summary>
    [Fact]
    public async Task A_purchase_invoices_log_writes_a_due_date_changed_as_kept_and_a_lines_price_changed_before_and_after()
    {
        var id = await PurchaseInvoice();
        await Post("financial/purchaseInvoice/updatePurchaseInvoice", new JsonObject { ["entityId"] = id, ["modelUpdates"] = new JsonArray(
            new JsonObject { ["modelType"] = "ChangePurchaseInvoiceModelUpdate", ["paymentDate"] = new JsonObject { ["value"] = "2026-12-15T00:00:00.000+01:00" } },
            new JsonObject { ["modelType"] = "ChangePurchaseInvoiceItemModelUpdate", ["itemId"] = (await Read(id))["purchaseInvoiceItems"]![0]!["id"]!.DeepClone(), ["price"] = new JsonObject { ["value"] = 9.5 } }) });

        // Each log's column entries are flattened into "type column original new" strings so that
        // single changes can be looked for.
        var changes = (await Post("financial/purchaseInvoice/getPurchaseInvoiceAuditLogs", new JsonObject { ["hostEntityId"] = id, ["offset"] = 0, ["count"] = 100 }))!["entries"]!.AsArray()
            .SelectMany(log => log!["entries"]!.AsArray().Select(e => $"{log["typeName"]} {e!["columnName"]} {e["originalValue"]} {e["newValue"]}"));

        // The original date renders as nothing, which leaves two spaces between the column name
        // and the quoted new value.
        Assert.Contains("PurchaseInvoice paymentDate  \"2026-12-15T00:00:00.000+01:00\"", changes);
        Assert.Contains("PurchaseInvoiceItem price 8.5 9.5", changes);
    }

    /// <summary>
    /// Copying and crediting a booked invoice each make a new invoice in state 1, with ids 3 and 4
    /// after the original's 2. The copy totals 103.75, the credit note -103.75, and the original
    /// keeps its two items.
    /// </summary>
    [Fact]
    public async Task A_purchase_invoice_copied_or_credited_is_a_new_draft_the_credit_note_taking_the_lines_back()
    {
        var id = await PurchaseInvoice();
        await Post("financial/purchaseInvoice/bookPurchaseInvoice", new JsonObject { ["purchaseInvoiceId"] = id });

        var copy = (int)(await Post("financial/purchaseInvoice/copyPurchaseInvoice", new JsonObject { ["purchaseInvoiceId"] = id }))!["purchaseInvoiceId"]!;
        var note = (int)(await Post("financial/purchaseInvoice/createPurchaseInvoiceCreditNote", new JsonObject { ["purchaseInvoiceId"] = id }))!["purchaseInvoiceCreditNoteId"]!;

        // Select starts each Read, and .Result waits for it in array order, so the tuples come out
        // copy first, then note.
        Assert.Equal([(3, 1, 103.75m), (4, 1, -103.75m)], new[] { copy, note }.Select(async i => await Read(i)).Select(t => t.Result).Select(i => ((int)i["id"]!, (int)i["state"]!, (decimal)i["totalAmount"]!)));
        Assert.Equal(2, (await Read(id))["purchaseInvoiceItems"]!.AsArray().Count);
    }

    /// <summary>
    /// Invoices F-7 and F-8 come from the same supplier. Searching F-7 while excluding the F-7
    /// invoice itself finds nothing. The attachment created for the first invoice is the single one
    /// listed for it.
    /// </summary>
    [Fact]
    public async Task A_purchase_invoices_duplicate_check_leaves_itself_out_and_its_attachments_are_asked_for_by_it()
    {
        var (id, other) = (await PurchaseInvoice("F-7"), await PurchaseInvoice("F-8"));
        await Post("financial/purchaseInvoiceAttachment/createPurchaseInvoiceAttachment", new JsonObject { ["ownerId"] = id, ["fileName"] = "faktura.pdf" });

        var duplicates = await Post("financial/purchaseInvoice/getPurchaseInvoicesBySupplierReference", new JsonObject { ["supplierActorId"] = 2001, ["supplierReference"] = "F-7", ["idsToExclude"] = new JsonArray(id) });
        var attachments = await Post("financial/purchaseInvoiceAttachment/getPurchaseInvoiceAttachments", new JsonObject { ["purchaseInvoiceId"] = id });

        Assert.Empty(duplicates!.AsArray());
        Assert.Equal("faktura.pdf", (string)attachments!["entities"]!.AsArray().Single()!["fileName"]!);
        Assert.NotEqual(id, other);
    }

    /// <summary>
    /// A request to user 1 lists as that user's state 1 requests, carrying its comment and invoice.
    /// Once approved, it no longer matches that filter, so the second read is empty.
    /// </summary>
    [Fact]
    public async Task An_approval_asked_of_a_user_is_pending_for_them_until_approved()
    {
        var id = await PurchaseInvoice();
        // Each call returns a new filter for approver 1 and state 1.
        JsonObject Mine() => new() { ["approverUserIds"] = new JsonArray(1), ["states"] = new JsonArray(1) };

        await Post("financial/purchaseInvoiceApproval/requestPurchaseInvoiceApproval", new JsonObject { ["purchaseInvoiceId"] = id, ["approverUserId"] = 1, ["comment"] = "Pris?" });
        var pending = (await Post("financial/purchaseInvoiceApproval/getPurchaseInvoiceApprovalRequestsPage", Mine()))!["entries"]!.AsArray();
        await Post("financial/purchaseInvoiceApproval/approvePurchaseInvoice", new JsonObject { ["approvalRequestId"] = pending.Single()!["id"]!.DeepClone() });

        Assert.Equal(("Pris?", id), ((string)pending[0]!["requestComment"]!, (int)pending[0]!["purchaseInvoice"]!["id"]!));
        Assert.Empty((await Post("financial/purchaseInvoiceApproval/getPurchaseInvoiceApprovalRequestsPage", Mine()))!["entries"]!.AsArray());
    }

    /// <summary>
    /// An invoice of 35 for customer 1001 is booked with a payment due date in the past. It lists
    /// as due with 35 remaining. A reminder run over the due rows succeeds and leaves one reminder
    /// operation for that debtor.
    /// </summary>
    [Fact]
    public async Task An_invoice_booked_past_its_due_date_is_due_and_a_run_keeps_one_reminder_for_its_debtor()
    {
        var id = (int)(await Post("financial/invoice/createInvoice", new JsonObject { ["customer"] = new JsonObject { ["actorId"] = 1001 }, ["organizationalUnitId"] = 1,
            ["paymentDueDate"] = "2026-01-15T00:00:00.000+01:00", ["invoiceItems"] = new JsonArray(new JsonObject { ["quantity"] = 1, ["price"] = 35 }) }))!;
        await Post("financial/invoice/bookInvoice", new JsonObject { ["invoiceId"] = id });
        // The unit filter goes both inside "filter" and at the top level of the request.
        JsonObject Unit() => new() { ["filter"] = new JsonObject { ["organizationalUnitIds"] = new JsonArray(1) }, ["organizationalUnitIds"] = new JsonArray(1) };

        var due = (await Post("accounting/reminderOperation/getDueDebtorEntriesPage", Unit()))!["entries"]!.AsArray();
        // The run includes each due row by its maxEntryId.
        var run = await Post("accounting/reminderOperation/performReminder", new JsonObject { ["idsToInclude"] = new JsonArray(due.Select(e => e!["maxEntryId"]!.DeepClone()).ToArray()) });
        var history = (await Post("accounting/reminderOperation/getDebtorReminderOperationsPage", Unit()))!["entries"]!.AsArray();

        Assert.Equal((1001, 35m), ((int)due.Single()!["actorId"]!, (decimal)due[0]!["remainingAmount"]!));
        Assert.Equal((1, 1001), ((int)run!["kind"]!, (int)history.Single()!["actorId"]!)); // Success
    }

    /// <summary>
    /// Customers 1001 and 3001 have kind 2 entries due 30 days back. 1001 also has a later
    /// unsettled entry of -400, dated today, so its due row says true, while 3001's says false. The
    /// -400 forms no due row of its own, as the list holds exactly two rows.
    /// </summary>
    [Fact]
    public async Task A_due_entry_whose_debtor_has_a_later_unsettled_payment_says_so_and_another_debtors_does_not()
    {
        // The due date for every line is local midnight 30 days back, with no offset.
        var past = DateTimeOffset.Now.Date.AddDays(-30).ToString("yyyy-MM-ddT00:00:00");
        // For each appendix the inner loop writes +amount on 5800 as kind 2 for the actor and
        // -amount on 5610 as kind 1, so all three balance.
        foreach (var (appendix, actor, amount, date) in new[] { (1, 1001, 1000, past), (2, 3001, 500, past), (3, 1001, -400, DateTimeOffset.Now.Date.ToString("yyyy-MM-ddT00:00:00")) })
        foreach (var (account, kind, sign) in new[] { (5800, 2, 1), (5610, 1, -1) })
            await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = appendix, ["accountId"] = account, ["amount"] = sign * amount, ["entryTypeKind"] = kind,
                ["actorId"] = kind == 2 ? actor : null, ["financialDate"] = date, ["dueDate"] = past, ["organizationalUnitId"] = 1 });
        await Post("accounting/appendix/bookDraftEntriesForAppendixes", new JsonObject { ["draftId"] = 1, ["appendixNumbers"] = new JsonArray(1, 2, 3) });

        var due = (await Post("accounting/reminderOperation/getDueDebtorEntriesPage", new JsonObject { ["filter"] = new JsonObject { ["organizationalUnitIds"] = new JsonArray(1) } }))!["entries"]!.AsArray();

        Assert.Equal(["1001 true", "3001 false"], due.Select(e => $"{e!["actorId"]} {e["hasLaterUnsettledPayment"]}"));
    }

    /// <summary>
    /// A plain draft line on 2800 with no VAT type reads back as editable and deletable, and its
    /// vatType is null.
    /// </summary>
    [Fact]
    public async Task A_journal_line_kept_reads_back_editable_and_deletable_with_no_vat_type_of_its_own_id()
    {
        await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 1, ["accountId"] = 2800, ["amount"] = 8500, ["organizationalUnitId"] = 1 });

        var line = (await Post("accounting/draftEntry/getDraftEntriesPage", new JsonObject { ["draftId"] = 1 }))!["entries"]![0]!;

        Assert.Equal((true, true, null), ((bool)line["canBeEdited"]!, (bool)line["canBeDeleted"]!, line["vatType"]));
    }

    /// <summary>
    /// The first line is made as kind 2 for actor 1001; the second is made as kind 1 with no actor
    /// and then updated to kind 2 for 1001. Both must read kind 2 with actor 1001.
    /// </summary>
    [Fact]
    public async Task A_debtor_line_made_or_changed_to_one_reads_as_a_debtor_line_on_its_customer()
    {
        // After the loop, id holds the last line created, the kind 1 one, and that line is the one
        // updated.
        var id = 0;
        foreach (var kind in new[] { 2, 1 })
            id = (int)(await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 1, ["accountId"] = 5800, ["amount"] = 100, ["entryTypeKind"] = kind,
                ["actorId"] = kind == 2 ? new JsonObject { ["value"] = 1001 } : null, ["organizationalUnitId"] = 1 }))!;
        // Only the wrapped fields are changed: description, entry kind and actor.
        await Post("accounting/draftEntry/updateDraftEntry", new JsonObject { ["entityId"] = id, ["description"] = new JsonObject { ["value"] = "Ny tekst" },
            ["entryTypeKind"] = new JsonObject { ["value"] = 2 }, ["actorId"] = new JsonObject { ["value"] = 1001 } });

        var lines = (await Post("accounting/draftEntry/getDraftEntriesPage", new JsonObject { ["draftId"] = 1 }))!["entries"]!.AsArray();

        // The ?. lets a line without an entry type render as a blank kind instead of throwing.
        Assert.Equal(["2 1001", "2 1001"], lines.Select(l => $"{l!["entryType"]?["kind"]} {l["actorId"]}"));
    }

    /// <summary>
    /// Appendix 4 is booked from draft 1; its contra account on 5610 makes it balance. Draft 2 then
    /// gets 5 as its next number, so numbering follows bookings across drafts.
    /// </summary>
    [Fact]
    public async Task The_next_appendix_number_follows_those_booked_in_any_draft()
    {
        await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 4, ["accountId"] = 2800, ["amount"] = 100,
            ["contraAccountId"] = new JsonObject { ["value"] = 5610 }, ["organizationalUnitId"] = 1 });
        await Post("accounting/draft/startDraftBooking", new JsonObject { ["draftId"] = 1 });

        var next = await Post("accounting/draft/getNextAppendixNumber", new JsonObject { ["draftId"] = 2 });

        Assert.Equal(5, (int)next!["nextAppendixNumber"]!);
    }

    /// <summary>
    /// A draft line under appendix 9 is moved to number 20. The line reads appendix 20, and the sum
    /// for 20 in draft 1 is its 100.
    /// </summary>
    [Fact]
    public async Task An_appendix_renumbered_holds_its_draft_lines_under_its_new_number()
    {
        await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 9, ["accountId"] = 2800, ["amount"] = 100, ["organizationalUnitId"] = 1 });
        var appendix = (await Post("accounting/appendix/getAppendixByNumber", new JsonObject { ["appendixNo"] = 9 }))!["value"]!["id"]!.DeepClone();

        await Post("accounting/appendix/changeAppendixNumber", new JsonObject { ["appendixId"] = appendix, ["newAppendixNumber"] = 20 });
        var line = (await Post("accounting/draftEntry/getDraftEntriesPage", new JsonObject { ["draftId"] = 1 }))!["entries"]![0]!;
        var sum = await Post("accounting/appendix/getAppendixSumAmount", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 20 });

        Assert.Equal((20, 100m), ((int)line["appendix"]!["appendixNo"]!, (decimal)sum!["amount"]!));
    }

    /// <summary>
    /// Two lines of 100 and 50 under appendix 1 sum to 150 and don't balance. Validation runs as a
    /// requisition, and the first appendix result names both lines, in the order they were created.
    /// </summary>
    [Fact]
    public async Task Validating_a_draft_names_each_line_of_an_appendix_that_does_not_balance()
    {
        var ids = new List<int>();
        foreach (var amount in new[] { 100, 50 })
            ids.Add((int)(await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 1, ["accountId"] = 2800, ["amount"] = amount, ["organizationalUnitId"] = 1 }))!);

        var started = await Post("accounting/draft/validateDraftForBooking", new JsonObject { ["draftId"] = 1 });
        var result = await Post("accounting/draft/getDraftValidationResultByRequisition", new JsonObject { ["requisitionId"] = started!["requisitionId"]!.DeepClone() });

        Assert.Equal(ids, result!["value"]!["validationResult"]!["appendixResults"]![0]!["byDateResults"]!.AsArray().Select(r => (int)r!["draftEntry"]!["draftEntryId"]!));
    }

    /// <summary>
    /// A copy named "Husleje (kopi)" has its line changed to 150. The page must list the original
    /// still at 100, followed by the copy at 150.
    /// </summary>
    [Fact]
    public async Task A_recurring_template_copied_is_a_second_template_under_the_name_sent_and_a_change_to_the_copy_leaves_the_original()
    {
        var id = (await Template())["id"]!.DeepClone();
        // The command's modelType is sent along with the template id and the new name; the answer
        // holds the copy's id.
        var copy = (await Post("accounting/recurringAppendix/copyRecurringAppendixTemplate", new JsonObject { ["modelType"] = "CopyRecurringAppendixTemplateCommand",
            ["recurringAppendixTemplateId"] = id, ["displayName"] = "Husleje (kopi)" }))!["id"]!.DeepClone();
        await ChangeAmount(copy, 150);

        var templates = (await Post("accounting/recurringAppendix/getRecurringAppendixTemplatePage", new JsonObject { ["offset"] = 0, ["count"] = 100 }))!["entries"]!.AsArray();

        Assert.Equal(["Husleje 100", "Husleje (kopi) 150"], templates.Select(t => $"{t!["displayName"]} {t["lines"]![0]!["amount"]}"));
    }

    /// <summary>
    /// A template's log has two entries: its creation, with no column changes (hence the trailing
    /// space in the expected string), and its line's amount going from 100 to 150.
    /// </summary>
    [Fact]
    public async Task A_recurring_templates_log_lists_its_making_and_its_amount_changed()
    {
        var id = (await Template())["id"]!.DeepClone();
        await ChangeAmount(id, 150);

        // The id is cloned again because it already serves as a parent-free node passed to
        // ChangeAmount.
        var logs = (await Post("accounting/recurringAppendix/getRecurringAppendixTemplateAuditLogsPage", new JsonObject { ["hostEntityId"] = id.DeepClone(), ["offset"] = 0, ["count"] = 100 }))!["entries"]!.AsArray();

        Assert.Equal(["1 RecurringAppendixTemplate ", "2 RecurringAppendixTemplateLine amount 100 150"], // Added, its line Updated
            logs.Select(l => $"{l!["kind"]} {l["typeName"]} {string.Join(",", l["entries"]!.AsArray().Select(e => $"{e!["columnName"]} {e["originalValue"]} {e["newValue"]}"))}"));
    }

    /// <summary>A monthly template "Husleje" of one line of 100 on 2800.</summary>
    private async Task<JsonNode> Template() => (await Post("accounting/recurringAppendix/createRecurringAppendixTemplate", new JsonObject { ["displayName"] = "Husleje", ["draftId"] = 1, ["periodKind"] = 1,
        ["dayOfMonthKind"] = 1, ["dayOfMonth"] = 1, ["startDate"] = "2026-12-14T00:00:00.000+01:00",
        ["modelUpdates"] = new JsonArray(new JsonObject { ["modelType"] = "AddRecurringAppendixTemplateLineModelUpdate", ["accountId"] = 2800, ["amount"] = 100, ["entryKind"] = 1 }) }))!;

    /// <summary>Changes the amount of the template's (first) line, as its editor saves it.</summary>
    private async Task ChangeAmount(JsonNode id, decimal amount)
    {
        // Reads the template with propertiesToLoad 3 and takes the id of its first line; a
        // template without lines would throw here.
        var line = (await Post("accounting/recurringAppendix/getRecurringAppendixTemplate", new JsonObject { ["id"] = id.DeepClone(), ["propertiesToLoad"] = 3 }))!["value"]!["lines"]![0]!["id"]!.DeepClone();
        // Only the line's amount is sent, wrapped in "value"; the template's other fields are not
        // part of the update.
        await Post("accounting/recurringAppendix/updateRecurringAppendixTemplate", new JsonObject { ["entityId"] = id.DeepClone(), ["modelUpdates"] = new JsonArray(
            new JsonObject { ["modelType"] = "ChangeRecurringAppendixTemplateLineModelUpdate", ["lineId"] = line, ["amount"] = new JsonObject { ["value"] = amount } }) });
    }

    /// <summary>
    /// A template whose start date already falls on its day of month, day 10, names that same start
    /// date as its next occurrence. It is made with no lines at all.
    /// </summary>
    [Fact]
    public async Task A_recurring_template_made_names_its_first_date_as_its_next()
    {
        var id = await Post("accounting/recurringAppendix/createRecurringAppendixTemplate", new JsonObject { ["displayName"] = "Forsikring", ["draftId"] = 1, ["periodKind"] = 3,
            ["dayOfMonthKind"] = 1, ["dayOfMonth"] = 10, ["startDate"] = "2027-02-10T00:00:00.000+01:00" });

        var template = await Post("accounting/recurringAppendix/getRecurringAppendixTemplate", new JsonObject { ["id"] = id!["id"]!.DeepClone() });

        Assert.Equal("2027-02-10", ((string)template!["value"]!["nextOccurrenceDate"]!)[..10]);
    }

    /// <summary>
    /// Appendix 1 books -8500 on 5610 against 8500 on 2800. A bank file with lines -8500 and 1000
    /// is read into draft 1 for account 5610. Matching the -8500 line to the booked entry leaves
    /// the 1000 line as the unmatched amount.
    /// </summary>
    [Fact]
    public async Task A_bank_file_is_read_into_its_lines_and_a_line_matched_to_a_booked_entry_of_the_account_leaves_the_unmatched()
    {
        foreach (var (account, amount) in new[] { (5610, -8500), (2800, 8500) })
            await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 1, ["accountId"] = account, ["amount"] = amount, ["organizationalUnitId"] = 1 });
        await Post("accounting/draft/startDraftBooking", new JsonObject { ["draftId"] = 1 });
        // A semicolon-separated file with a header row, day-month-year dates and amounts with dot
        // thousands separators and comma decimals, so "-8.500,00" reads as -8500. It is sent as
        // Base64 of its UTF-8 bytes.
        var csv = Convert.ToBase64String("Dato;Tekst;Beløb\n02-12-2026;Husleje;-8.500,00\n05-12-2026;Indbetaling;1.000,00\n"u8.ToArray());

        var parsed = await Post("accounting/importAccounting/parseImportAccountingFile", new JsonObject { ["fileContentBase64"] = csv, ["includesHeader"] = true });
        // Maps each column index to a kind. By the assertion below, column 1 gives the description
        // and column 2 the amount.
        await Post("accounting/importAccounting/importAccountingToDraft", new JsonObject { ["draftId"] = 1, ["accountNumber"] = 5610, ["entries"] = parsed!["entries"]!.DeepClone(),
            ["columns"] = new JsonArray(new JsonObject { ["columnIndex"] = 0, ["kind"] = 3 }, new JsonObject { ["columnIndex"] = 1, ["kind"] = 2 }, new JsonObject { ["columnIndex"] = 2, ["kind"] = 1 }) });
        var lines = (await Post("accounting/importAccounting/getImportAccountingDraftEntriesPage", new JsonObject { ["draftId"] = 1 }))!["entries"]!.AsArray();
        // The first candidate for account 5610 in draft 1 is the booked -8500 entry.
        var candidate = (await Post("accounting/importAccounting/getImportAccountingMatchCandidatesPage", new JsonObject { ["filter"] = new JsonObject { ["draftId"] = 1, ["accountNumber"] = 5610 } }))!["entries"]![0]!;
        // Matches the first imported line (-8500) to that candidate's financial entry.
        await Post("accounting/importAccounting/createImportAccountingDraftEntriesMatch", new JsonObject { ["importDraftEntryIds"] = new JsonArray(lines[0]!["id"]!.DeepClone()),
            ["matchedFinancialEntryIds"] = new JsonArray(candidate["key"]!["financialEntryId"]!.DeepClone()) });

        Assert.Equal(["Dato", "Tekst", "Beløb"], parsed["columns"]!.AsArray().Select(c => (string)c!["columnName"]!));
        Assert.Equal(["Husleje -8500", "Indbetaling 1000"], lines.Select(l => $"{l!["description"]} {(decimal)l["amount"]!:0}"));
        Assert.Equal(-8500m, (decimal)candidate["amount"]!);
        Assert.Equal(1000m, (decimal)(await Post("accounting/importAccounting/getImportAccountingDraftNotMatchedAmount", new JsonObject { ["draftId"] = 1 }))!["value"]!["notMatchedAmount"]!);
    }

    /// <summary>
    /// Creating the reconciliation setup gives it a name, account 5610 and a default posting draft
    /// 1. Its info must read these back with its own id, not draft 1's.
    /// </summary>
    [Fact]
    public async Task A_bank_reconciliations_saved_settings_read_back_as_its_own_draft_not_the_posting_draft_it_names()
    {
        var id = (int)(await Post("accounting/importAccounting/createImportAccountingDraft", new JsonObject { ["displayName"] = "Danske Bank", ["modelUpdates"] = new JsonArray(
            new JsonObject { ["modelType"] = "ChangeImportAccountingDraftModelUpdate", ["accountNumber"] = 5610, ["defaultAccountingDraftId"] = 1 }) }))!["id"]!;

        var info = (await Post("accounting/importAccounting/getAllImportAccountingDraftInfos", new JsonObject()))!.AsArray().Single()!;

        Assert.Equal((id, "Danske Bank", 5610, 1), ((int)info["id"]!, (string)info["draft"]!["displayName"]!, (int)info["draft"]!["accountNumber"]!, (int)info["draft"]!["defaultAccountingDraftId"]!));
    }

    /// <summary>
    /// Appendix 1 (8500 on 2800, -8500 on 5610) is booked. The first reversal writes the opposite
    /// lines into the draft under appendix 2. A second attempt answers code 2 and adds nothing, so
    /// only those two lines remain.
    /// </summary>
    [Fact]
    public async Task A_booked_appendix_reversed_is_its_entries_the_other_way_in_the_draft_once()
    {
        foreach (var (account, amount) in new[] { (2800, 8500), (5610, -8500) })
            await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 1, ["accountId"] = account, ["amount"] = amount, ["organizationalUnitId"] = 1 });
        await Post("accounting/draft/startDraftBooking", new JsonObject { ["draftId"] = 1 });
        // Each call returns a new request naming appendix 1 of draft 1.
        JsonObject Reverse() => new() { ["appendixNumber"] = 1, ["draftId"] = 1 };

        var first = await Post("accounting/draftEntry/reverseAppendixEntries", Reverse());
        var again = await Post("accounting/draftEntry/reverseAppendixEntries", Reverse());
        var lines = (await Post("accounting/draftEntry/getDraftEntriesPage", new JsonObject { ["draftId"] = 1 }))!["entries"]!.AsArray();

        Assert.Equal((1, 2), ((int)first!["code"]!, (int)again!["code"]!)); // Success, AlreadyReversed
        Assert.Equal(["2 2800 -8500", "2 5610 8500"], lines.Select(l => $"{l!["appendix"]!["appendixNo"]} {l["account"]!["number"]} {(decimal)l["amount"]!:0}"));
    }

    /// <summary>
    /// Rebooking an unbooked invoice answers code 2. Once the invoice of 35 is booked, rebooking
    /// answers 1 and leaves just one open kind 2 entry of 35.
    /// </summary>
    [Fact]
    public async Task A_booked_invoice_rebooked_is_booked_anew_and_one_not_booked_is_refused()
    {
        var id = (int)(await Post("financial/invoice/createInvoice", new JsonObject { ["customer"] = new JsonObject { ["actorId"] = 1001 }, ["organizationalUnitId"] = 1,
            ["invoiceItems"] = new JsonArray(new JsonObject { ["quantity"] = 1, ["price"] = 35 }) }))!;
        var refused = await Post("financial/invoice/rebookInvoiceAccounting", new JsonObject { ["invoiceId"] = id });
        await Post("financial/invoice/bookInvoice", new JsonObject { ["invoiceId"] = id });

        var rebooked = await Post("financial/invoice/rebookInvoiceAccounting", new JsonObject { ["invoiceId"] = id });
        var owed = (await Post("accounting/financialEntry/getUnsettledFinancialEntriesPage", new JsonObject { ["entryKind"] = 2 }))!["entries"]!.AsArray();

        Assert.Equal((2, 1), ((int)refused!["code"]!, (int)rebooked!["code"]!)); // IncorrectState, Success
        Assert.Equal(35m, (decimal)owed.Single()!["amount"]!);
    }

    /// <summary>
    /// Validating F-2001 and F-9999 fails and names F-9999, which matches no invoice. Paying the
    /// booked F-2001 through agent profile 1 succeeds and sets the invoice to state 6.
    /// </summary>
    [Fact]
    public async Task An_outgoing_payment_of_a_booked_purchase_invoice_sets_it_paying_and_an_unknown_one_is_refused()
    {
        var id = await PurchaseInvoice("F-2001");
        await Post("financial/purchaseInvoice/bookPurchaseInvoice", new JsonObject { ["purchaseInvoiceId"] = id });

        var refused = await Post("financial/outgoingPayment/validateInvoicesForOutgoingPayment", new JsonObject { ["invoiceIdentifiers"] = new JsonArray("F-2001", "F-9999") });
        var paid = await Post("financial/outgoingPayment/generateOutgoingPaymentFromEntries", new JsonObject { ["agentProfileId"] = 1,
            ["paymentEntriesDetails"] = new JsonArray(new JsonObject { ["invoiceIdentifier"] = "F-2001", ["kind"] = 1 }) });

        Assert.Equal((false, "F-9999"), ((bool)refused!["isSuccess"]!, (string)refused["errorResults"]![0]!["notFoundInvoiceIdentifiers"]![0]!));
        Assert.Equal((1, 6), ((int)paid!["kind"]!, (int)(await Read(id))["state"]!)); // Success, PaymentInProgress
    }

    /// <summary>
    /// An actor is created with an organization name, an organizational identifier and an EAN. An
    /// invoice for it is repaired with parts value 3. The invoice's customer must then read the
    /// same identifier and EAN.
    /// </summary>
    [Fact]
    public async Task An_invoice_repaired_reads_its_customers_organization_identifier_and_ean_as_kept()
    {
        // createActor answers the new actor's id as a bare number.
        var actor = (int)(await Post("actors/actor/createActor", new JsonObject { ["organizationFieldset"] = new JsonObject { ["organizationName"] = "Firma", ["organizationalIdentifier"] = "12345678" }, ["ean"] = "5790000000000" }))!;
        var id = (int)(await Post("financial/invoice/createInvoice", new JsonObject { ["customer"] = new JsonObject { ["actorId"] = actor } }))!;

        await Post("financial/invoice/repairInvoice", new JsonObject { ["invoiceId"] = id, ["partsToRepair"] = 3 });
        var customer = (await Post("financial/invoice/getInvoice", new JsonObject { ["id"] = id }))!["value"]!["customer"]!;

        Assert.Equal(("12345678", "5790000000000"), ((string)customer["organizationIdentifier"]!, (string)customer["ean"]!));
    }
}
