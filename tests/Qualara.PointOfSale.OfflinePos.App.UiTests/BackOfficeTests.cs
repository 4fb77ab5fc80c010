/*
 * Back-office screens and services are tested against a stubbed gateway. Each test registers
 * canned JSON answers per API path with Gateway.Answer, renders a component or resolves a service,
 * drives it through CSS selectors, and checks both the rendered markup and the request bodies
 * recorded in Gateway.Requests. Some answers are given as functions over a captured local variable
 * that a later gateway call changes, which imitates data changing on the server between fetches.
 * Rendering and interaction are asynchronous, so checks that depend on a fetch sit inside
 * WaitForAssertion, which retries them until they pass.
 */
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Tasks;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>The back-office pages of the till, each listing what Qualara (the gateway) answers.</summary>
public sealed class BackOfficeTests : PosUi
{
    [Fact]
    public void The_stock_transfer_drafts_of_this_store_are_listed_and_one_opens_at_the_sales_price()
    {
        // The entry page answers empty so that the only data on the page comes from the two drafts
        // answered next.
        Gateway.Answer("/api/inventory/stockTransferApi/getStockTransferEntryPage", """{"entries":[]}""");
        // The two drafts differ in sourceOrganizationalUnitId (1 and 9), and the test expects only
        // the unit-1 draft to be shown. Its entry count of 3 must appear in the chip text.
        Gateway.Answer("/api/inventory/stockTransferDraft/getAllStockTransferDrafts", """
            [{"draft":{"id":4,"displayName":"Til Lager Nord","sourceOrganizationalUnitId":1},"draftEntriesCount":3},
             {"draft":{"id":5,"displayName":"Fra en anden butik","sourceOrganizationalUnitId":9},"draftEntriesCount":1}]
            """);

        var page = Render<StockTransfersPage>();

        // The chip text joins the draft's display name and its draftEntriesCount, so a count of 3
        // renders as "· 3 linjer".
        page.WaitForAssertion(() => Assert.Contains("Til Lager Nord · 3 linjer", page.Find(".transfers-chips").TextContent));
        Assert.DoesNotContain("Fra en anden butik", page.Markup);
        // Opening the shown draft must report the price basis it uses; the expected text names the
        // sales price.
        page.Find(".transfers-draft").Click();
        page.WaitForAssertion(() => Assert.Contains("Pris: Salgspris (fra min store)", page.Markup));
    }

    [Fact]
    public async Task A_product_put_in_a_label_draft_without_a_variant_gets_its_own_bar_code_not_a_variants()
    {
        // Product 5 has two bar codes: id 11 is bound to productVariantId 51, and id 12 has no
        // variant. Adding the product without a variant must pick id 12.
        Gateway.Answer("/api/inventory/inventoryBarCode/getProductBarCodes", """
            [{"id":11,"code":"5701234000042","kind":3,"productId":5,"productVariantId":51},{"id":12,"code":"SOD","kind":1,"productId":5}]
            """);
        Gateway.Answer("/api/inventory/labelDraftEntry/addItemsToLabelDraft", "{}");

        // The null argument is the missing variant; the label draft service builds and sends the
        // add request itself, with no page involved.
        await Services.GetRequiredService<LabelDrafts>().AddAsync(3, 5, null, 1);

        // Single also proves that exactly one add request was sent.
        Assert.Contains("\"barCodeId\":12", Gateway.Requests.Single(it => it.Path.EndsWith("/addItemsToLabelDraft")).Body);
    }

    [Fact]
    public async Task A_quote_opens_with_its_revision_listed_by_date()
    {
        // The quote's own id is 7, and it reappears in the revisions list below.
        Gateway.Answer("/api/financial/salesOrderQuote/getSalesOrderQuote", """{"value":{"id":7,"identifier":"7","state":1,"totalAmount":125}}""");
        // The revision list holds the quote itself (id 7) and one older revision (id 6) with a
        // modifiedAt time, so only id 6 should become a related entry.
        Gateway.Answer("/api/financial/salesOrderQuote/getSalesOrderQuoteRevisions", """
            {"entities":[{"id":7,"state":1},{"id":6,"state":4,"createdInfo":{"modifiedAt":"2026-12-01T10:00:00.000+01:00"}}]}
            """);

        var quote = await Services.GetRequiredService<Documents>().GetAsync(DocumentKind.Quotes, 7);

        // Assert.Single fails if the quote's own entry is also listed. The text starts with the
        // revision's modification day written as day-month-year.
        Assert.StartsWith("Version 01-12-2026 · ", Assert.Single(quote.Related!).Text);
    }

    [Fact]
    public void A_serial_numbered_item_is_made_on_its_page_and_opens_with_its_serial_number()
    {
        // The page already holds one instance, id 9 "SN-100". createProductInstance also answers
        // id 9, so after saving the page opens that same instance by the returned id.
        Gateway.Answer("/api/inventory/productInstance/getProductInstancePage", """{"entries":[{"id":9,"serialNumber":"SN-100","productId":1}]}""");
        // The uniqueness check answers true, so the serial number is accepted and the save goes
        // ahead.
        Gateway.Answer("/api/inventory/productInstance/isProductInstanceSerialNumberUnique", "true");
        Gateway.Answer("/api/inventory/productInstance/createProductInstance", """{"productInstanceId":9}""");
        Gateway.Answer("/api/inventory/productInstance/getProductInstanceHistoricRecords", "[]");
        Gateway.Answer("/api/inventory/productInstance/getProductInstancesBookedInfo", "[]");
        Gateway.Answer("/api/actors/actor/getActorsPage", """{"entries":[]}""");
        var page = Render<ProductInstancesPage>();

        Click(page, ".instances-new");
        // The picker lists products to choose from, and the row containing "Kaffe" is picked.
        // Retrying is needed until the picker has rendered its rows.
        page.WaitForAssertion(() => page.FindAll(".picker-row").First(it => it.TextContent.Contains("Kaffe")).Click());
        page.Find(".instance-create-serial").Change("SN-100");
        Click(page, ".instance-create-save");

        // The opened instance shows its serial number in the header, which proves the page
        // switched to the created instance.
        page.WaitForAssertion(() => Assert.Equal("SN-100", page.Find(".pos-order-number").TextContent));
        // The create request must carry the typed serial number as a JSON field.
        Assert.Contains(Gateway.Requests, it => it.Path.EndsWith("/createProductInstance") && it.Body.Contains("\"serialNumber\":\"SN-100\""));
    }

    [Fact]
    public void A_serial_numbered_items_economy_names_its_lines_in_Danish()
    {
        Gateway.Answer("/api/inventory/productInstance/getProductInstancePage", """{"entries":[{"id":9,"serialNumber":"SN-100","productId":1}]}""");
        Gateway.Answer("/api/inventory/productInstance/getProductInstanceHistoricRecords", "[]");
        Gateway.Answer("/api/inventory/productInstance/getProductInstancesBookedInfo", "[]");
        Gateway.Answer("/api/actors/actor/getActorsPage", """{"entries":[]}""");
        // A null financial period and an empty stock value list keep the economy tab free of other
        // data besides the overview below.
        Gateway.Answer("/api/accounting/financialPeriod/getFinancialPeriodByDate", """{"resultCode":0,"value":null}""");
        Gateway.Answer("/api/inventory/productInstance/getProductInstancesStockValue", "[]");
        // The flow lists two lines, kind 6 (amount 20) and kind 5 (amount 5), which sum to the
        // summary amount of 25. The assertion expects their names in that same order.
        Gateway.Answer("/api/accounting/productInstanceEconomy/getProductInstanceEconomyOverview", """
            {"flow":{"lines":[{"kind":6,"entriesSummary":{"amount":20,"entryCount":1,"kinds":[6]}},{"kind":5,"entriesSummary":{"amount":5,"entryCount":1,"kinds":[5]}}],
             "summary":{"amount":25,"entryCount":2,"kinds":[6,5]}},"stock":{"lines":[],"summary":{"amount":25,"entryCount":2,"kinds":[]}}}
            """);
        var page = Render<ProductInstancesPage>();
        // Selecting the row opens the single instance, and the tab switch then loads its economy.
        Click(page, ".pos-instance-row");

        Click(page, "button.pos-edit-tab", "Økonomi");

        // Only the first two summary rows are compared, each by its first span, which holds the
        // line's name.
        page.WaitForAssertion(() => Assert.Equal(["Indkøb", "Periodiserede omkostninger"], page.FindAll(".product-instance-tab .pos-sum-row > span:first-child").Take(2).Select(it => it.TextContent)));
    }

    [Fact]
    public void A_message_typed_to_a_chosen_serial_numbered_items_owner_is_sent_with_one_click()
    {
        Gateway.Answer("/api/inventory/productInstance/getProductInstancePage", """{"entries":[{"id":9,"serialNumber":"SN-100","productId":1}]}""");
        Gateway.Answer("/api/inventory/productInstance/getProductInstanceHistoricRecords", "[]");
        Gateway.Answer("/api/inventory/productInstance/getProductInstancesBookedInfo", "[]");
        Gateway.Answer("/api/actors/actor/getActorsPage", """{"entries":[]}""");
        // Sending answers with a batch id, and the requisition check that follows reports
        // processedCount 1. That count is what the result message shows.
        Gateway.Answer("/api/inventory/productInstanceCommunication/sendProductInstancesMessage", """{"batchId":"00000000-0000-0000-0000-000000000001"}""");
        Gateway.Answer("/api/inventory/productInstanceCommunication/checkSendProductInstanceMessageRequisitions", """{"processedCount":1}""");
        var page = Render<ProductInstancesPage>();
        Click(page, ".pos-instance-row");
        // The instance must be chosen before the send button acts on the chosen owners.
        Click(page, "button.instance-choose");
        Click(page, "button.instances-send");

        // The message box only appears after the send dialog opens, hence the retry.
        page.WaitForAssertion(() => page.Find(".instance-message-text").Input("Cyklen er klar"));
        Click(page, "button.instance-message-send");

        // The message shows the processed count of 1 and zero failures.
        page.WaitForAssertion(() => Assert.Contains("Beskeden er sendt til 1 (0 fejlede).", page.Markup));
    }

    [Fact]
    public void The_invoices_are_listed()
    {
        // One invoice with customer, amounts and state. The list must show both its identifier and
        // the customer's full name.
        Gateway.Answer("/api/financial/invoice/getInvoicesPage", """
            {"entries":[{"id":31,"identifier":"F-1031","customer":{"actorId":7,"fullName":"Jens Hansen"},"totalAmount":500,"remainingAmount":500,"state":2}],"overallEntryCount":1}
            """);

        var page = Render<InvoicesPage>();

        page.WaitForAssertion(() => Assert.Contains("F-1031", page.Markup));
        Assert.Contains("Jens Hansen", page.Markup);
    }

    [Fact]
    public void A_customers_entries_are_listed()
    {
        // The grid is given its entries directly as a parameter, so no gateway answer is needed.
        var grid = Render<CustomerEntriesGrid>(it => it.Add(g => g.Entries, [new CustomerEntry(DateTimeOffset.Now, 5, "F-1031", "Faktura 1031", 65m, 65m, null, false)]));

        grid.WaitForAssertion(() => Assert.Contains("Faktura 1031", grid.Markup));
    }

    [Fact]
    public void The_journal_editors_more_menu_opens_and_closes()
    {
        // The DraftSummary is passed straight in, and the only part of it used here is what the
        // editor needs to render its toolbar.
        var editor = Render<DraftEntriesEditor>(it => it.Add(e => e.Draft, new DraftSummary(3, "Kassekladde", "K", 0, default, default, false, false)));

        Click(editor, "button.ledger-more");
        // Clicking the backdrop of the open menu must close it, so no menu element remains.
        editor.WaitForAssertion(() => editor.Find(".pos-more-backdrop").Click());

        Assert.Empty(editor.FindAll(".pos-more-menu"));
    }

    [Fact]
    public void A_fixed_price_is_set_on_two_lines_of_a_draft_invoice_and_removed_again()
    {
        // The group holds raw JSON text inserted unquoted into both invoice lines. It starts as
        // "null" and flips to {"number":1} on the first update, and back to "null" on the next.
        var group = "null";
        Gateway.Answer("/api/financial/invoice/getInvoicesPage", """{"entries":[{"id":31,"identifier":"F-1031","state":1,"totalAmount":60}],"overallEntryCount":1}""");
        // The answer is a function, so each fetch reads the current group. After an update both
        // lines carry the same fixedPriceGroup and render a fixed-price badge.
        Gateway.Answer("/api/financial/invoice/getInvoice", () => $$$"""
            {"resultCode":0,"value":{"id":31,"identifier":"F-1031","state":1,"invoiceItems":[
             {"id":41,"order":1,"quantity":1,"amount":35,"uuid":"00000000-0000-0000-0000-000000000041","fixedPriceGroup":{{{group}}},"inventoryItemData":{"displayName":"Kaffe"}},
             {"id":42,"order":2,"quantity":1,"amount":25,"uuid":"00000000-0000-0000-0000-000000000042","fixedPriceGroup":{{{group}}},"inventoryItemData":{"displayName":"Te"}}]}}
            """);
        // Each update toggles the group, so the first update (apply) adds both lines to group 1
        // and the second (remove) clears it again.
        Gateway.Answer("/api/financial/invoice/updateInvoice", () => { group = group == "null" ? """{"number":1}""" : "null"; return """{"code":1}"""; });
        var page = Render<InvoicesPage>();
        // The empty text argument matches the first grid row regardless of its text.
        Click(page, ".grid-row", "");
        Click(page, "button.invoice-fixed-start");
        // Applying with no total entered must show a validation error. The later request checks
        // show this attempt sent no update.
        page.Find("button.invoice-fixed-apply").Click();
        page.WaitForAssertion(() => Assert.Contains("Den faste pris skal være et tal.", page.Find(".pos-error").TextContent));

        for (var i = 0; i < 2; i++) page.FindAll(".invoice-fixed-line input")[i].Change(true);
        page.Find(".invoice-fixed-total").Change("50");
        page.Find("button.invoice-fixed-apply").Click();
        // Two badges appear once the refetched invoice reports both lines in a group.
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".invoice-fixed-badge").Count));
        Click(page, "button.invoice-line-edit");
        Click(page, "button.invoice-fixed-remove");

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".invoice-fixed-badge")));
        var sent = Gateway.Requests.Where(it => it.Path.EndsWith("updateInvoice")).Select(it => it.Body).ToList();
        Assert.Contains("\"fixedAmount\":50", sent[0]);
        Assert.Contains("00000000-0000-0000-0000-000000000042", sent[0]);
        Assert.Contains("\"itemId\":42", sent[1]);
    }

    [Fact]
    public void A_draft_invoices_payment_term_is_named_in_full_and_another_chosen_is_sent_by_its_identifier()
    {
        Gateway.Answer("/api/financial/invoice/getInvoicesPage", """{"entries":[{"id":31,"identifier":"F-1031","state":1,"totalAmount":60}],"overallEntryCount":1}""");
        // The invoice holds only the payment term's identifier "N8". Its full display name has to
        // come from the payment term list answered next.
        Gateway.Answer("/api/financial/invoice/getInvoice", """{"resultCode":0,"value":{"id":31,"identifier":"F-1031","state":1,"paymentTerm":{"identifier":"N8"},"invoiceItems":[]}}""");
        // Each term is wrapped in a keyed result, and "N8" maps to "Netto 8 dage", which the
        // invoice must show.
        Gateway.Answer("/api/accounting/paymentTerm/getPaymentTerms", """
            [{"key":1,"resultCode":0,"value":{"id":1,"identifier":"N8","displayName":"Netto 8 dage","paymentDueDays":8}},
             {"key":2,"resultCode":0,"value":{"id":2,"identifier":"N14","displayName":"Netto 14 dage","paymentDueDays":14}}]
            """);
        Gateway.Answer("/api/financial/invoice/updateInvoice", """{"code":1}""");
        var page = Render<InvoicesPage>();
        Click(page, ".grid-row");
        Click(page, ".grid-row");
        page.WaitForAssertion(() => Assert.Contains("Betalingsbetingelse Netto 8 dage", page.Markup));

        Click(page, "button.invoice-edit-head");
        // The head editor's select uses term identifiers as option values, so choosing "N14"
        // selects the 14-day term.
        page.WaitForAssertion(() => page.Find(".invoice-head-edit select").Change("N14"));
        Click(page, "button.invoice-head-save");

        // The update must refer to the chosen term by its identifier rather than by its id.
        page.WaitForAssertion(() => Assert.Contains("\"identifier\":\"N14\"", Gateway.Requests.Single(it => it.Path.EndsWith("updateInvoice")).Body));
    }

    [Fact]
    public void An_account_typed_on_a_journal_line_brings_its_VAT_type_and_an_unknown_one_is_reported()
    {
        // VAT type id 1 is the one that account 1000 refers to through vatTypeId below.
        Gateway.Answer("/api/accounting/vatType/getAllVatTypes", """[{"id":1,"code":"S25","displayName":"Salgsmoms","rate":25}]""");
        Gateway.Answer("/api/accounting/financialAccount/getFinancialAccountsSetup", """
            {"metadataRecordIdToFinancialAccounts":[{"key":1,"value":[{"id":1000,"number":1000,"displayName":"Salg","isEnabled":true,"vatTypeId":1}]}]}
            """);
        Gateway.Answer("/api/accounting/draftEntry/getDraftEntriesPage", """{"entries":[]}""");
        var editor = Render<DraftEntriesEditor>(it => it.Add(e => e.Draft, new DraftSummary(3, "Kassekladde", "K", 0, default, default, false, false)));

        // Typing a known account number fills the line's VAT select from the account's vatTypeId,
        // so the select's value becomes "1".
        editor.WaitForAssertion(() => editor.Find("input[data-cell=account]").Change("1000"));
        editor.WaitForAssertion(() => Assert.Equal("1", editor.Find("select[data-cell=vat]").GetAttribute("value")));
        // Account 9999 is not in the setup, so a not-found message is expected.
        editor.Find("input[data-cell=account]").Change("9999");

        editor.WaitForAssertion(() => Assert.Contains("Finanskonto 9999 findes ikke", editor.Markup));
    }

    [Fact]
    public void A_journal_line_against_a_contra_account_balances_its_appendix_and_the_new_row_starts_the_next()
    {
        Gateway.Answer("/api/accounting/vatType/getAllVatTypes", "[]");
        Gateway.Answer("/api/accounting/financialAccount/getFinancialAccountsSetup", """
            {"metadataRecordIdToFinancialAccounts":[{"key":1,"value":[{"id":2800,"number":2800,"displayName":"Husleje","isEnabled":true},{"id":5610,"number":5610,"displayName":"Bank","isEnabled":true}]}]}
            """);
        // The saved line posts 6250 to account 2800 against contra account 5610 under appendix 19.
        // A line with both sides set balances on its own.
        Gateway.Answer("/api/accounting/draftEntry/getDraftEntriesPage", """
            {"entries":[{"id":1,"appendix":{"appendixNo":19},"account":{"id":2800},"contraAccount":{"id":5610},"amount":6250,"description":"Husleje"}]}
            """);
        // The next appendix number, 20, is what the empty new row after the saved line should
        // start with.
        Gateway.Answer("/api/accounting/draft/getNextAppendixNumber", """{"nextAppendixNumber":20,"resultCode":1}""");

        var editor = Render<DraftEntriesEditor>(it => it.Add(e => e.Draft, new DraftSummary(3, "Kassekladde", "K", 0, default, default, false, false)));

        // Index 1 is the new row after the one saved line, and its appendix is taken from
        // getNextAppendixNumber.
        editor.WaitForAssertion(() => Assert.Equal("20", editor.FindAll("input[data-cell=appendix]")[1].GetAttribute("value")));
        // The new row's credit cell starts empty; no amount carries over from the saved line.
        Assert.Equal("", editor.FindAll("input[data-cell=credit]")[1].GetAttribute("value"));
        // With the only appendix balanced, the difference line must say that every appendix
        // balances.
        Assert.Contains("Alle bilag balancerer", editor.Find(".ledger-sum-difference").TextContent);
    }

    [Fact]
    public void A_customer_typed_on_a_Debitor_line_is_offered_and_picked_with_his_account_and_an_unknown_one_is_reported()
    {
        Gateway.Answer("/api/accounting/vatType/getAllVatTypes", "[]");
        Gateway.Answer("/api/accounting/financialAccount/getFinancialAccountsSetup", """
            {"metadataRecordIdToFinancialAccounts":[{"key":1,"value":[{"id":1100,"number":1100,"displayName":"Debitorer","isEnabled":true}]}]}
            """);
        Gateway.Answer("/api/accounting/draftEntry/getDraftEntriesPage", """{"entries":[]}""");
        // The answer depends on the most recent request body, so the search with "Je" gets one
        // person and any other search, including "Xy", gets none.
        Gateway.Answer("/api/actors/actor/getActorsPage", () => Gateway.Requests.Last().Body.Contains("\"Je\"")
            ? """{"entries":[{"id":1001,"personFieldset":{"firstName":"Jens","lastName":"Hansen"}}]}""" : """{"entries":[]}""");
        Gateway.Answer("/api/accounting/financialSetup/getFinancialSetupByOrganizationUnit", """{"resultCode":0,"value":{}}""");
        // The debtor preferences name account 1100, which picking the customer must put into the
        // account cell.
        Gateway.Answer("/api/accounting/debtorCategory/getActorDebtorPreferences", """{"resultCode":0,"value":{"financialAccount":{"id":1100}}}""");
        var editor = Render<DraftEntriesEditor>(it => it.Add(e => e.Draft, new DraftSummary(3, "Kassekladde", "K", 0, default, default, false, false)));
        // The line kind is switched to "2" before the actor cell is used. Retrying is needed until
        // the editor has loaded.
        editor.WaitForAssertion(() => editor.Find("select[data-cell=kind]").Change("2"));

        editor.Find("input[data-cell=actor]").Input("Je");
        // The suggestions are options of a datalist, each valued as full name followed by the
        // actor id in parentheses.
        editor.WaitForAssertion(() => Assert.Equal("Jens Hansen (1001)", editor.Find("#ledger-actors option").GetAttribute("value")));
        // Committing the suggestion's exact text picks that actor, which then loads his debtor
        // account.
        editor.Find("input[data-cell=actor]").Change("Jens Hansen (1001)");
        editor.WaitForAssertion(() => Assert.Equal("1100", editor.Find("input[data-cell=account]").GetAttribute("value")));
        Assert.Equal("Jens Hansen (1001)", editor.Find("input[data-cell=actor]").GetAttribute("value"));
        // A search with no matches empties the datalist, and committing that text must report it
        // as not found.
        editor.Find("input[data-cell=actor]").Input("Xy");
        editor.WaitForAssertion(() => Assert.Empty(editor.FindAll("#ledger-actors option")));
        editor.Find("input[data-cell=actor]").Change("Xy");

        editor.WaitForAssertion(() => Assert.Contains("Xy er ikke fundet. Vælg fra listen.", editor.Markup));
    }

    [Fact]
    public void The_unbooked_invoices_tile_counts_the_draft_and_failed_invoices_its_list_lists()
    {
        // Qualara holds two drafts and one paid invoice.
        Gateway.Answer("/api/financial/invoice/getInvoicesCount", () =>
            Gateway.Requests.Last().Body.Contains("[1,9]") ? """{"value":2}""" : """{"value":3}""");

        // The count request with states [1,9] gets 2, and any other filter gets 3, so the tile
        // shows "2" only when it asks for those two states.
        var page = Render<StartPage>();

        page.WaitForAssertion(() => Assert.Equal("2", page.Find(".home-tile-unbookedinvoices .home-tile-count").TextContent));
    }

    [Fact]
    public void The_open_sales_orders_are_listed_and_one_opens_without_a_dialog()
    {
        // The same order JSON serves both the page and the single fetch, so the list row and the
        // opened order agree.
        const string order = """{"id":12,"identifier":"O-512","state":1,"subject":"Cykel til service","customer":{"actorId":7,"fullName":"Jens Hansen"},"totalAmount":800}""";
        Gateway.Answer("/api/financial/salesOrder/getSalesOrdersPage", $$"""{"entries":[{{order}}],"overallEntryCount":1}""");
        Gateway.Answer("/api/financial/salesOrder/getSalesOrder", $$"""{"resultCode":0,"value":{{order}}}""");

        var page = Render<SalesOrdersScreen>();

        page.WaitForAssertion(() => Assert.Contains("O-512", page.Markup));
        Assert.Contains("Cykel til service", page.Markup);
        Click(page, ".grid-row");
        // Clicking a row must fetch the full order by itself.
        page.WaitForAssertion(() => Assert.Contains(Gateway.Requests, it => it.Path.EndsWith("/getSalesOrder")));
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".pos-order-actions")));
        // Opening the order must not show a dialog or a serials panel.
        Assert.Empty(page.FindAll(".pos-dialog, .order-serials"));
    }

    [Fact]
    public void A_new_sales_order_saved_after_viewing_one_over_its_maximum_shows_only_its_own_warnings()
    {
        // The first order's totalAmount of 200 exceeds its maxTotal of 150, so opening it raises
        // the maximum-amount warning.
        var order = """{"id":12,"identifier":"O-512","state":2,"maxTotal":150,"totalAmount":200}""";
        // Both answers read the order variable on each call, so after creation they return the new
        // order instead.
        Gateway.Answer("/api/financial/salesOrder/getSalesOrdersPage", () => $$"""{"entries":[{{order}}],"overallEntryCount":1}""");
        Gateway.Answer("/api/financial/salesOrder/getSalesOrder", () => $$"""{"resultCode":0,"value":{{order}}}""");
        Gateway.Answer("/api/financial/invoice/getInvoicesBySalesOrder", "[]");
        Gateway.Answer("/api/appBuilder/settings/getSettingValuesOnly", "[]");
        Gateway.Answer("/api/financial/salesOrderType/getSalesOrderTypes", """[{"key":3,"resultCode":0,"value":{"id":3,"displayName":"Værksted","fields":[]}}]""");
        Gateway.Answer("/api/financial/actionCode/getAllActionCodes", "[]");
        Gateway.Answer("/api/scheduling/taskType/getTaskTypes", "[]");
        Gateway.Answer("/api/financial/salesOrderType/getSalesOrderEditLayout", """{"resultCode":0,"value":null}""");
        Gateway.Answer("/api/financial/salesOrderProductRule/getMatchingSalesOrderProductRules", "[]");
        Gateway.Answer("/api/security/organizationalUnit/getAccessibleOrganizationalUnits", """[{"id":1,"displayName":"Butik"}]""");
        Gateway.Answer("/api/financial/salesOrder/updateSalesOrder", """{"code":1}""");
        // Creation swaps the stored order for id 13 with no maxTotal and a total of 110. Any later
        // fetch therefore has no reason to warn.
        Gateway.Answer("/api/financial/salesOrder/createSalesOrder", () =>
        {
            order = """{"id":13,"identifier":"O-513","state":2,"totalAmount":110}""";
            return """{"code":1,"salesOrder":{"id":13,"identifier":"O-513"}}""";
        });
        var page = Render<SalesOrdersScreen>();
        Click(page, ".grid-row");
        // The warning shown for the first order is the state that must not leak into the new one.
        page.WaitForAssertion(() => Assert.Contains("maksbeløb", page.Find(".order-warning").TextContent));

        Click(page, "button.pos-create");
        Click(page, "button.ord-save");

        page.WaitForAssertion(() => Assert.Contains("O-513 er gemt", page.Markup));
        // No warning may remain once the new order is saved, even though the previous order had
        // one.
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".order-warning")));
    }

    [Fact]
    public void The_claims_tab_lists_the_claims_of_the_order_switched_to()
    {
        var item = "Dæk";
        // The claim's item name is read from the item variable on each fetch, so a refetch after
        // the order changes shows the new name.
        Gateway.Answer("/api/financial/salesOrderClaim/getSalesOrderClaims", () =>
            $$$"""[{"id":5,"salesOrderId":1,"salesOrderItemId":1,"itemDisplayName":"{{{item}}}","quantity":1,"createdInfo":{"modifiedAt":"2026-01-05T10:00:00+01:00","modifiedBy":1}}]""");
        var panel = Render<OrderFilesSection>(it => it.Add(p => p.SalesOrderId, 1).Add(p => p.InitialTab, "Claims"));
        panel.WaitForAssertion(() => Assert.Contains("Dæk", panel.Find(".order-claim-tab-row").TextContent));

        item = "Slange";
        // Re-rendering with order 2 must trigger a new claims fetch. Without it the row would
        // still read "Dæk".
        panel.Render(it => it.Add(p => p.SalesOrderId, 2));

        panel.WaitForAssertion(() => Assert.Contains("Slange", panel.Find(".order-claim-tab-row").TextContent));
    }

    [Fact]
    public void The_purchase_orders_are_listed()
    {
        // An empty actors answer keeps the page's supplier lookup from failing. The order itself
        // carries the supplier's full name.
        Gateway.Answer("/api/actors/actor/getActorsPage", """{"entries":[],"overallEntryCount":0}""");
        Gateway.Answer("/api/financial/purchaseOrder/getPurchaseOrdersPage", """
            {"entries":[{"id":3,"identifier":"IK-77","subject":"Dæk til foråret","supplier":{"actorId":8,"fullName":"Cykelgrossisten"},"state":1}],"overallEntryCount":1}
            """);

        // The same documents page serves several kinds, and the kind parameter selects the
        // purchase orders list.
        var page = Render<DocumentsPage>(it => it.Add(p => p.Kind, Online.DocumentKind.PurchaseOrders));

        page.WaitForAssertion(() => Assert.Contains("IK-77", page.Markup));
        Assert.Contains("Cykelgrossisten", page.Markup);
    }

    [Fact]
    public void A_new_purchase_invoice_is_listed_under_Alle()
    {
        Gateway.Answer("/api/actors/actor/getActorsPage", """{"entries":[{"id":8,"organizationFieldset":{"organizationName":"Cykelgrossisten"}}],"overallEntryCount":1}""");
        Gateway.Answer("/api/financial/purchaseDelivery/getPurchaseDeliveriesPage", """{"entries":[],"overallEntryCount":0}""");
        Gateway.Answer("/api/accounting/creditorCategory/getActorCreditorPreferences", """{"resultCode":0,"value":{}}""");
        Gateway.Answer("/api/financial/purchaseInvoice/createPurchaseInvoice", """{"code":1,"purchaseInvoiceId":2}""");
        // Like Qualara: the draft is not among the invoices to pay (states 4 and 6).
        Gateway.Answer("/api/financial/purchaseInvoice/getPurchaseInvoicesPage", () =>
            Gateway.Requests.Any(it => it.Path.EndsWith("/createPurchaseInvoice")) && !Gateway.Requests.Last(it => it.Path.EndsWith("/getPurchaseInvoicesPage")).Body.Contains("\"states\"")
                ? """{"entries":[{"purchaseInvoice":{"id":2,"identifier":"KF-2","state":1}}],"overallEntryCount":1}""" : """{"entries":[],"overallEntryCount":0}""");
        var page = Render<DocumentsPage>(it => it.Add(p => p.Kind, Online.DocumentKind.PurchaseInvoices));

        // Creating the invoice means picking a supplier from the picker. The supplier row is
        // matched by its organization name.
        Click(page, "button.documents-new-invoice");
        Click(page, ".picker-row", "Cykelgrossisten");

        page.WaitForAssertion(() => Assert.Contains("KF-2", page.Find(".documents-row").TextContent));
        // After creation the list must have switched to the "Alle" shortcut, since only an
        // unfiltered request returns the new draft.
        Assert.Equal("Alle", page.Find(".grid-shortcut-on").TextContent.Trim());
    }

    [Fact]
    public void A_VAT_exempt_purchase_invoice_line_reads_momsfri_when_the_invoice_opens()
    {
        Gateway.Answer("/api/actors/actor/getActorsPage", """{"entries":[],"overallEntryCount":0}""");
        Gateway.Answer("/api/financial/purchaseInvoice/getPurchaseInvoicesPage", """{"entries":[{"purchaseInvoice":{"id":2,"identifier":"KF-2","state":4}}],"overallEntryCount":1}""");
        // The single line has isExemptVat set to true, which must show on the line as "momsfri"
        // after the item name.
        Gateway.Answer("/api/financial/purchaseInvoice/getPurchaseInvoice", """
            {"resultCode":0,"value":{"id":2,"identifier":"KF-2","state":4,"purchaseInvoiceItems":[
             {"id":41,"order":1,"quantity":1,"price":100,"amount":100,"isExemptVat":true,"inventoryItemData":{"displayName":"Dæk"}}]}}
            """);
        // No pending approval and no related payments, so opening the invoice shows nothing
        // besides its lines.
        Gateway.Answer("/api/financial/purchaseInvoiceApproval/getPendingPurchaseInvoiceApprovalRequest", """{"resultCode":0,"value":null}""");
        Gateway.Answer("/api/financial/purchaseInvoice/checkPurchaseInvoiceHasRelatedOutgoingPayments", """{"paymentsExist":false}""");
        var page = Render<DocumentsPage>(it => it.Add(p => p.Kind, Online.DocumentKind.PurchaseInvoices));

        Click(page, ".documents-row", "KF-2");

        page.WaitForAssertion(() => Assert.Contains("Dæk · momsfri", page.Find(".documents-line").TextContent));
    }

    [Fact]
    public void One_purchase_order_line_is_edited_by_its_id()
    {
        Gateway.Answer("/api/actors/actor/getActorsPage", """{"entries":[],"overallEntryCount":0}""");
        Gateway.Answer("/api/financial/purchaseOrder/getPurchaseOrdersPage", """{"entries":[{"id":3,"identifier":"IK-77","state":1}],"overallEntryCount":1}""");
        Gateway.Answer("/api/financial/purchaseOrder/getPurchaseOrder", """
            {"resultCode":0,"value":{"id":3,"identifier":"IK-77","state":1,"purchaseOrderItems":[
             {"id":41,"order":1,"quantity":2,"price":10,"amount":20,"inventoryItemData":{"productId":5,"displayName":"Dæk"}},
             {"id":42,"order":2,"quantity":1,"price":30,"amount":30,"inventoryItemData":{"productId":6,"displayName":"Slange"}}]}}
            """);
        Gateway.Answer("/api/financial/purchaseOrder/getProductsOrderedPurchaseSummary", """{"summary":[]}""");
        Gateway.Answer("/api/inventory/stockSummary/getStockItemsReservedSummary", """{"summary":[]}""");
        Gateway.Answer("/api/financial/purchaseDelivery/getPurchaseDeliveriesByPurchaseOrder", "[]");
        Gateway.Answer("/api/financial/purchaseInvoice/getPurchaseInvoicesByPurchaseOrder", "[]");
        Gateway.Answer("/api/financial/purchaseOrder/updatePurchaseOrder", "{}");
        var page = Render<DocumentsPage>(it => it.Add(p => p.Kind, Online.DocumentKind.PurchaseOrders));

        Click(page, ".documents-row", "IK-77");
        // Only the edited line may enter edit mode.
        page.WaitForAssertion(() => page.FindAll(".documents-line-edit")[1].Click());
        page.WaitForAssertion(() => Assert.Single(page.FindAll(".documents-line-editing")));
        page.Find(".documents-line-quantity").Change("3");
        page.Find(".documents-line-save").Click();

        page.WaitForAssertion(() => Assert.Contains(Gateway.Requests, it => it.Path.EndsWith("updatePurchaseOrder")));
        var body = Gateway.Requests.Single(it => it.Path.EndsWith("updatePurchaseOrder")).Body;
        Assert.Contains("\"itemId\":42", body);
        // Quantity is sent wrapped in an object with a value field, here 3.
        Assert.Contains("\"quantity\":{\"value\":3", body);
    }

    [Fact]
    public void A_supplier_saved_in_its_edit_card_shows_the_new_name_on_its_card()
    {
        var name = "Cykelgrossisten";
        // Both actor answers read the name variable, so once updateActor has run every refetch
        // shows the new name.
        Gateway.Answer("/api/actors/actor/getActorsPage", () => $$$"""{"entries":[{"id":8,"organizationFieldset":{"organizationName":"{{{name}}}"}}],"overallEntryCount":1}""");
        Gateway.Answer("/api/actors/actor/getActor", () => $$$"""{"resultCode":0,"value":{"id":8,"organizationFieldset":{"organizationName":"{{{name}}}"} } }""");
        Gateway.Answer("/api/actors/actor/updateActor", () => { name = "Cykelgrossisten Nord"; return "{}"; });
        Gateway.Answer("/api/financial/purchaseInvoice/getPurchaseInvoicesPage", """{"entries":[],"overallEntryCount":0}""");
        var page = Render<SuppliersPage>();

        Click(page, ".pos-supplier-row");
        Click(page, "button.supplier-edit");
        page.WaitForAssertion(() => page.Find("input.supplier-name").Input("Cykelgrossisten Nord"));
        Click(page, "button.supplier-save");

        // Saving closes the edit card, and the supplier card behind it must show the refetched
        // name.
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".supplier-page")));
        Assert.Equal("Cykelgrossisten Nord", page.Find(".pos-product-card .pos-order-customer").TextContent);
    }

    [Fact]
    public void My_open_tasks_are_listed()
    {
        Gateway.Answer("/api/scheduling/taskType/getTaskTypes", "[]");
        Gateway.Answer("/api/scheduling/calendarTask/getTasksPage", """
            {"entries":[{"id":21,"title":"Ring til Jens","headline":"Cyklen er klar"}],"overallEntryCount":1}
            """);

        var page = Render<TasksScreen>();

        page.WaitForAssertion(() => Assert.Contains("Ring til Jens", page.Markup));
        // The task page must ask for tasks filtered by an assignee user id of 1.
        Assert.Contains("\"assigneeUserId\":{\"value\":1}", Gateway.Requests.Single(it => it.Path.EndsWith("getTasksPage")).Body);
    }

    [Fact]
    public void A_new_task_opened_after_an_existing_one_starts_without_its_headline()
    {
        Gateway.Answer("/api/scheduling/taskType/getTaskTypes", "[]");
        Gateway.Answer("/api/scheduling/calendarTask/getTasksPage", """
            {"entries":[{"id":21,"title":"Ring til Jens","headline":"Cyklen er klar"}],"overallEntryCount":1}
            """);
        var page = Render<TasksScreen>();
        Click(page, ".tasks-row");
        // The existing task's headline is loaded into the input before a new task is started.
        page.WaitForAssertion(() => Assert.Equal("Cyklen er klar", page.Find(".task-headline-input").GetAttribute("value")));

        page.Find("button.pos-create").Click();

        // The check runs right after the click without waiting, so the cleared headline must
        // already be rendered.
        Assert.Null(page.Find(".task-headline-input").GetAttribute("value"));
    }

    [Fact]
    public void A_task_still_only_in_the_queue_keeps_what_its_card_saved()
    {
        Gateway.Answer("/api/scheduling/taskType/getTaskTypes", """[{"id":1,"displayName":"Reparation"}]""");
        Gateway.Answer("/api/scheduling/calendarTask/getTasksPage", """{"entries":[],"overallEntryCount":0}""");
        // The task is created through the local task board only, and the gateway has no tasks. The
        // row on the page can only come from that queue.
        Services.GetRequiredService<TaskBoard>()
            .Create(new TaskChange { TypeId = 1, Title = "Ring til Jens" });
        var page = Render<TasksScreen>();
        Click(page, ".tasks-row");
        page.WaitForAssertion(() => page.Find(".task-title-input").Input("Ring til Mette"));

        Click(page, "button.task-save");

        // The edited title must replace the queued task's title in the list row.
        page.WaitForAssertion(() => Assert.Contains("Ring til Mette", page.Find(".tasks-row").TextContent));
    }

    [Fact]
    public void Todays_task_is_shown_in_the_calendar()
    {
        // The task time is today at 10:00, written with the local offset, so it falls in the
        // calendar's current view.
        var at = DateTimeOffset.Now.Date.AddHours(10).ToString("yyyy-MM-ddTHH:mm:sszzz");
        Gateway.Answer("/api/financial/taskAssigneeOption/getTaskAssigneeOptions", "[]");
        Gateway.Answer("/api/scheduling/taskType/getTaskTypes", "[]");
        Gateway.Answer("/api/scheduling/calendarTaskOccurrence/getTasksOccurrencesForDateRange", $$$"""
            {"calendarTasks":[{"id":21,"title":"Montering hos Jens","schedule":{"fromDate":"{{{at}}}"}}],
             "calendarTasksOccurrences":[{"taskId":21,"occurrenceDate":"{{{at}}}"}]}
            """);

        // No task has pending time tracking, so the calendar shows the task plainly.
        Gateway.Answer("/api/financial/timeTracker/checkPendingTimeTrackingForTasks", """{"taskIdsWithPendingTimeTracking":[]}""");

        var page = Render<CalendarPage>();

        page.WaitForAssertion(() => Assert.Contains("Montering hos Jens", page.Markup));
    }

    [Fact]
    public void A_click_on_a_timed_slot_of_the_day_view_opens_a_task_at_that_time()
    {
        Gateway.Answer("/api/financial/taskAssigneeOption/getTaskAssigneeOptions", "[]");
        Gateway.Answer("/api/scheduling/taskType/getTaskTypes", """[{"id":1,"displayName":"Reparation"}]""");
        Gateway.Answer("/api/scheduling/calendarTaskOccurrence/getTasksOccurrencesForDateRange", """{"calendarTasks":[],"calendarTasksOccurrences":[]}""");
        var page = Render<CalendarPage>();

        // The slots render after the calendar loads, and the test expects slot index 26 to open a
        // new task at 13:00.
        page.WaitForAssertion(() => page.FindAll(".cal-slot")[26].Click());

        page.WaitForAssertion(() => Assert.Equal("13:00", page.Find(".cal-create input[type=time]").GetAttribute("value")));
    }

    [Fact]
    public void The_start_page_shows_todays_budget_index_as_a_percent_among_its_seven_tiles()
    {
        // Today's actual amount of 3980 against a budget of 5000 is 79.6 %, which the tile shows
        // rounded to "80 %".
        Gateway.Answer("/api/pos/revenueBudget/getRevenueBudgetSummary", """
            {"resultCode":0,"value":{"currentDaySummaryItem":{"actualAmount":3980,"budgetAmount":5000,"previousIntervalActualAmount":0}}}
            """);

        var page = Render<StartPage>();

        page.WaitForAssertion(() => Assert.Equal("80 %", page.Find(".home-tile-revenuebudget .home-tile-count").TextContent));
        // Seven tiles in total must be present on the start page.
        Assert.Equal(7, page.FindAll(".home-tile").Count);
    }

    [Fact]
    public void An_amount_range_in_the_goods_receipt_archive_lists_the_receipts_between()
    {
        Gateway.Answer("/api/actors/actor/getActorsPage", """{"entries":[],"overallEntryCount":0}""");
        // Three receipts with totals 5, 15 and 25. A range of 10 to 20 keeps only M-2.
        Gateway.Answer("/api/financial/purchaseDelivery/getPurchaseDeliveriesPage", """
            {"entries":[{"id":1,"identifier":"M-1","totalAmount":5},{"id":2,"identifier":"M-2","totalAmount":15},{"id":3,"identifier":"M-3","totalAmount":25}],"overallEntryCount":3}
            """);
        var page = Render<ReceiptArchivePage>();
        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll(".grid-row").Count));

        // Clicking the amount column header opens its filter dialog, which holds the from and to
        // inputs.
        Click(page, "th.grid-th", "Beløb");
        page.FindAll(".grid-filter-dialog .grid-range input")[0].Change("10");
        page.FindAll(".grid-filter-dialog .grid-range input")[1].Change("20");
        Click(page, ".grid-filter-dialog button.pos-primary");

        // The answer always returns all three receipts, so only the page's own filtering can leave
        // the single row. Its first cell holds the identifier.
        page.WaitForAssertion(() => Assert.Equal("M-2", Assert.Single(page.FindAll(".grid-row")).QuerySelector("td")!.TextContent.Trim()));
    }

    [Fact]
    public void A_line_deleted_from_a_draft_invoice_shows_the_new_total_on_its_card()
    {
        var total = 60;
        // The list answer reads total on each call. The update drops it from 60 to 25 so that a
        // refetch shows the lower amount.
        Gateway.Answer("/api/financial/invoice/getInvoicesPage", () => $$"""{"entries":[{"id":31,"identifier":"F-1031","state":1,"totalAmount":{{total}}}],"overallEntryCount":1}""");
        Gateway.Answer("/api/financial/invoice/getInvoice", """
            {"resultCode":0,"value":{"id":31,"identifier":"F-1031","state":1,"invoiceItems":[{"id":41,"order":1,"quantity":1,"amount":35,"inventoryItemData":{"displayName":"Kaffe"}}]}}
            """);
        Gateway.Answer("/api/financial/invoice/updateInvoice", () => { total = 25; return """{"code":1}"""; });
        var page = Render<InvoicesPage>();
        Click(page, ".grid-row");
        Click(page, "button.invoice-line-edit");

        // Deleting the only line sends an update, after which the card must show the new total
        // from the refetched list.
        Click(page, "button.pos-danger", "Slet");

        page.WaitForAssertion(() => Assert.Contains("I alt 25,00", page.Find(".pos-order-meta").TextContent));
    }

    [Fact]
    public void Kreditér_opens_the_new_credit_note_with_its_own_lines()
    {
        var created = false;
        // The created flag adds credit note F-1032, with a negative total, to the list once it has
        // been made.
        Gateway.Answer("/api/financial/invoice/getInvoicesPage", () => $$"""
            {"entries":[{"id":31,"identifier":"F-1031","state":3,"totalAmount":35}{{(created ? """,{"id":32,"identifier":"F-1032","state":1,"totalAmount":-35}""" : "")}}]}
            """);
        // The answer picks the credit note when the latest invoice request asks for id 32, and the
        // original invoice otherwise. The two differ in the sign of the quantity.
        Gateway.Answer("/api/financial/invoice/getInvoice", () => Gateway.Requests.Last(it => it.Path.EndsWith("/getInvoice")).Body.Contains("\"id\":32")
            ? """{"resultCode":0,"value":{"id":32,"state":1,"invoiceItems":[{"id":42,"order":1,"quantity":-1,"amount":-35,"inventoryItemData":{"displayName":"Kaffe"}}]}}"""
            : """{"resultCode":0,"value":{"id":31,"state":3,"invoiceItems":[{"id":41,"order":1,"quantity":1,"amount":35,"inventoryItemData":{"displayName":"Kaffe"}}]}}""");
        Gateway.Answer("/api/appBuilder/settings/getSettingValuesOnly", "[]");
        // Crediting creates invoice 32 and sets the flag that puts it into the list.
        Gateway.Answer("/api/financial/invoice/createInvoiceAndReserve", () => { created = true; return """{"code":1,"invoice":{"invoiceId":32}}"""; });
        var page = Render<InvoicesPage>();
        Click(page, ".grid-row");
        Click(page, "button.invoice-credit");

        Click(page, ".pos-dialog button.pos-primary", "Kreditér");

        // The opened document's first line must start with quantity -1, which shows the credit
        // note's own line rather than the original's.
        page.WaitForAssertion(() => Assert.StartsWith("-1 ×", page.Find(".invoice-lines .documents-line").TextContent.Trim()));
    }

    [Fact]
    public void A_price_edited_on_a_product_with_a_campaign_price_of_the_same_type_is_saved()
    {
        Gateway.Answer("/api/inventory/product/getProducts", """[{"resultCode":0,"key":1,"value":{"id":1,"identifier":"K1","displayName":"Kaffe"}}]""");
        Gateway.Answer("/api/inventory/productAttribute/getProductAttributes", "[]");
        Gateway.Answer("/api/inventory/productSupplier/getProductSuppliers", "[]");
        Gateway.Answer("/api/inventory/salesPrice/setProductSalesPrices", "{}");
        // The card holds two price rows of the same type id 1, valued 100 and 80, which differ in
        // their flags. Editing the sales price must still save.
        var card = new ProductCardData(1, "Kaffe", "K1", "", "", null, false, "", 1,
            [new PriceRow(1, "Salgspris", 100m, true, false, false, true), new PriceRow(1, "Salgspris", 80m, true, true, true, true)], [], [], []);
        var dialog = Render<ProductEditDialog>(it => it.Add(d => d.Card, card));

        // The first label starting with "Salgspris" is the editable price, and its input is
        // changed to 120.
        dialog.WaitForAssertion(() => dialog.FindAll("label.pos-label").First(it => it.TextContent.StartsWith("Salgspris")).QuerySelector("input")!.Change("120"));
        Click(dialog, "button.product-edit-save");

        dialog.WaitForAssertion(() => Assert.Contains(Gateway.Requests, it => it.Path.EndsWith("/setProductSalesPrices") && it.Body.Contains("\"amount\":120")));
        // No error may appear directly under the editor after saving.
        Assert.Empty(dialog.FindAll(".pos-product-editor > .pos-error").Select(it => it.TextContent));
    }

    [Fact]
    public async Task A_file_added_to_an_invoice_stays_on_it_when_another_invoice_opens_while_the_file_is_read()
    {
        // KeptFiles records which invoice each upload was added to, and HeldFile delays its
        // content until released.
        var files = new KeptFiles();
        var file = new HeldFile();
        var panel = Render<InvoiceAttachmentsPanel>(it => it.Add(p => p.InvoiceId, 1).Add(p => p.Source, files));
        var input = panel.FindComponent<InputFile>();

        // The upload starts for invoice 1 and then stops at the held read. It is not awaited yet,
        // so the panel can change invoice while the read waits.
        var upload = panel.InvokeAsync(() => input.Instance.OnChange.InvokeAsync(new InputFileChangeEventArgs([file])));
        // Switching the panel to invoice 2 happens while the file is still being read.
        panel.Render(it => it.Add(p => p.InvoiceId, 2));
        // Releasing the read lets the upload finish, and awaiting it makes sure AddAsync has run
        // before the check.
        file.Read.SetResult();
        await upload;

        // The file must be added to invoice 1, the invoice open when it was picked, and not to
        // invoice 2.
        Assert.Equal([1], files.AddedTo);
    }

    /// <summary>An invoice's files, kept in memory.</summary>
    private sealed class KeptFiles : IOwnerFiles
    {
        /// <summary>
        /// Owner ids in the order AddAsync received them; the other members return nothing.
        /// </summary>
        public List<int> AddedTo { get; } = [];
        public Task<IReadOnlyList<InvoiceAttachmentItem>> AttachmentsAsync(int ownerId) => Task.FromResult<IReadOnlyList<InvoiceAttachmentItem>>([]);
        public Task<byte[]> ContentAsync(int mediaItemId) => Task.FromResult(Array.Empty<byte>());
        public Task AddAsync(int ownerId, string fileName, string contentType, byte[] content) { AddedTo.Add(ownerId); return Task.CompletedTask; }
        public Task DeleteAsync(int attachmentId) => Task.CompletedTask;
    }

    /// <summary>A picked file whose content arrives only once <see cref="Read"/> is set, as a large file takes its time.</summary>
    private sealed class HeldFile : IBrowserFile
    {
        /// <summary>
        /// The continuations run asynchronously, so SetResult returns to the test before the
        /// waiting upload carries on.
        /// </summary>
        public TaskCompletionSource Read { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
        public string Name => "bilag.pdf";
        public DateTimeOffset LastModified => DateTimeOffset.Now;
        /// <summary>
        /// The size matches the three bytes that the held stream holds.
        /// </summary>
        public long Size => 3;
        public string ContentType => "application/pdf";
        /// <summary>
        /// Each call gives a new stream that waits on the same Read task.
        /// </summary>
        public Stream OpenReadStream(long maxAllowedSize = 512000, CancellationToken cancellationToken = default) => new HeldStream(Read.Task);

        /// <summary>
        /// A memory stream of three bytes whose async reads first wait for the given task.
        /// </summary>
        private sealed class HeldStream(Task read) : MemoryStream([1, 2, 3])
        {
            public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
            {
                // Awaiting the task gates each read, so no content arrives before the test
                // releases it.
                await read;
                return await base.ReadAsync(buffer, cancellationToken);
            }
        }
    }
}
