/*
 * Tests several import actions along the path a real step takes. A CSV file is written to a temp
 * folder and its column mappings go to ControllerFor. Replies are registered on the shared
 * gateway. The controller is initialized, the named action is selected with its default
 * parameters, and it is processed as an update run. The posted commands are then decoded from the
 * recorded calls. Step and Run factor that setup and run. The other cases reach a single stage of
 * an import through sealed subclasses at the end, which call a protected comparison, fill or
 * update stage directly with hand-built source and destination objects.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Units;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Actions.ChartOfAccountsImportAction;
using Qualara.SyncTool.Actions.CreditorCategoriesImportAction;
using Qualara.SyncTool.Actions.DebtorCategoriesImportAction;
using Qualara.SyncTool.Actions.InvoiceItemsImportAction;
using Qualara.SyncTool.Actions.InvoicesImportAction;
using Qualara.SyncTool.Actions.PaymentTermsImportAction;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Actions.Subscriptions.SubscriptionItemsImportAction;
using Qualara.SyncTool.Actions.Subscriptions.SubscriptionsImportAction;
using Qualara.SyncTool.Actions.UsersImportAction;
using Qualara.SyncTool.Actions.WebShopCategoriesImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The payment-terms import, run as a step: rows of a CSV file become payment terms posted through the
/// Accounting service client to the gateway stand-in; users, subscriptions and subscription items the same way. Also the invoices
/// import's comparison of a row with its invoice, the invoice lines' default cost price, the update of a renamed
/// interval account, the creditor categories' comparison of currencies, a web shop category created in the only web shop
/// and a product variant's yes/no attribute.
/// </summary>
public class ImportTests
{
    [Fact]
    public void PaymentTermsFromCsvArePostedThroughTheServiceClient()
    {
        var file = Path.Combine(Directory.CreateTempSubdirectory("synctool-import").FullName, "terms.csv");
        // Two terms: NET30 has 30 days and is not a running month, and CM15 has 15 days and is a
        // running month.
        File.WriteAllText(file, "Code;Name;Days;Running\nNET30;Net 30 days;30;false\nCM15;Current month + 15;15;true\n");
        // Each pair maps one of the action's fields to a CSV header.
        var controller = SyncToolHost.ControllerFor(file,
            (PaymentTermsImportAction.Identifier, "Code"), (PaymentTermsImportAction.DisplayName, "Name"),
            (PaymentTermsImportAction.PaymentDueDays, "Days"), (PaymentTermsImportAction.IsRunningMonth, "Running"));
        var step = controller.Model.Settings.ActiveStepSettings;
        step.Delimiter = ";";
        controller.Model.ActiveSessionInfo.Token = "test-token";
        controller.Model.ActiveSessionInfo.OrganizationalUnit = "Main";
        var json = controller.Resolve<IJsonService>();

        // created holds the terms that the createPaymentTerm reply made, keyed by id.
        // getPaymentTerm reads back from it, so the action can fetch the term it has just created.
        var created = new Dictionary<int, PaymentTerm>();
        var gateway = SyncToolHost.Gateway;
        // No term exists yet, so both rows are new.
        gateway.Reply("getPaymentTerms", _ => json.Serialize(ResponseList<KeyedResult<int, PaymentTerm>>.Create(new List<KeyedResult<int, PaymentTerm>>())));
        gateway.Reply("createPaymentTerm", body =>
        {
            var command = json.Deserialize<CreatePaymentTermCommand>(body);
            // Ids run in create order: NET30 gets 1 and CM15 gets 2.
            var id = created.Count + 1;
            created[id] = new PaymentTerm { Id = id, Identifier = command.Identifier, DisplayName = command.DisplayName };
            return json.Serialize(Response<int>.Create(id));
        });
        // An id that was never created makes the dictionary indexer throw inside the reply.
        gateway.Reply("getPaymentTerm", body => json.Serialize(Response<GetResult<PaymentTerm>>.Create(
            new GetResult<PaymentTerm>(GetResultCode.Success, created[json.Deserialize<GetPaymentTermRequest>(body).Id]))));
        gateway.Reply("updatePaymentTerm", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));
        gateway.Reply("getOrganizationalUnits", _ => json.Serialize(Response<IList<OrganizationalUnit>>.Create([new OrganizationalUnit { Id = 1, DisplayName = "Main" }])));
        gateway.Reply("getStockSetup", _ => json.Serialize(Response<StockSetup>.Create(new StockSetup { StockOuSettings = [] })));
        gateway.Reply("createEventLogRecord", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));

        // As the program does: every action is found by reflection, the step names the one it runs.
        controller.Initialize();
        // The action is looked up by its display name "Payment Terms".
        var action = controller.Model.Actions["Payment Terms"];
        controller.Model.SelectedAction = action;
        foreach (var parameter in action.GetParameters())
        {
            step.Parameters.Add(parameter); // the action's defaults: AllowCreate, AllowUpdate
        }
        controller.Model.OnlyCompare = false; // an update run, not a comparison
        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        // Both rows were created, with their identifiers in the order the file gives them.
        Assert.Equal(["NET30", "CM15"], created.Values.Select(it => it.Identifier));
        // The create sends identifier and name; the rest follows as an update of the created term.
        var updates = gateway.Calls.Where(it => it.Path.EndsWith("/updatePaymentTerm"))
            .Select(it => json.Deserialize<UpdatePaymentTermCommand>(it.Body).ModelUpdates.OfType<ChangePaymentTermModelUpdate>().Single())
            .ToList();
        // Updates are read in call order: 30 for NET30, then 15 for CM15.
        Assert.Equal([30, 15], updates.Select(it => it.PaymentDueDays.Value));
        // Only what differs from the created term is sent: NET30 is not a running month, as a new term.
        Assert.Null(updates[0].IsRunningMonth);
        // CM15's running month differs from a new term, so it is sent as true.
        Assert.True(updates[1].IsRunningMonth.Value);
        // Every recorded call on the shared gateway, this run's and any earlier one's, must use
        // the /api/ prefix.
        Assert.All(gateway.Calls, it => Assert.StartsWith("/api/", it.Path));
    }

    [Fact]
    public void A_new_user_is_created_with_the_email_of_its_row()
    {
        // One new user row, with login, display name and mail mapped to the user fields.
        var (controller, json) = Step("synctool-users", "users.csv", "Login;Name;Mail\nuser-mail-1;Anna Berg;anna.users@example.test\n",
            (UsersImportAction.Name, "Login"), (UsersImportAction.DisplayName, "Name"), (UsersImportAction.Email, "Mail"));

        var gateway = SyncToolHost.Gateway;
        // No groups, users or memberships exist, so the row becomes a create. createUser answers
        // trustee id 77.
        gateway.Reply("getGroups", _ => json.Serialize(Response<IList<Group>>.Create([])));
        gateway.Reply("getAllUsers", _ => json.Serialize(Response<IList<User>>.Create([])));
        gateway.Reply("getTrusteeMemberships", _ => json.Serialize(Response<IReadOnlyList<Membership>>.Create(new List<Membership>())));
        gateway.Reply("createUser", _ => json.Serialize(Response<TrusteeReference>.Create(new TrusteeReference { Id = 77 })));
        gateway.Reply("updateMembership", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));

        Run(controller, "Users");

        Assert.Empty(controller.Model.Errors);
        // Selected by login name, because the gateway's calls are shared with the other cases.
        var create = gateway.Calls.Where(it => it.Path.EndsWith("/createUser"))
            .Select(it => json.Deserialize<CreateUserCommand>(it.Body)).Single(it => it.Name == "user-mail-1");
        // The email travels in the create command as a SetEmailUserModelUpdate, and exactly one is
        // expected.
        Assert.Equal("anna.users@example.test", create.ModelUpdates.OfType<SetEmailUserModelUpdate>().Single().EMail);
    }

    [Fact]
    public void A_changed_subscription_item_is_updated_on_its_own_subscription()
    {
        var (controller, json) = Step("synctool-subscription-items", "items.csv", "Plan;Line;Item;Text;Qty\nGOLD;1;P-7;Service visit;2\n",
            (SubscriptionItemSupportedColumns.SubscriptionSystemName, "Plan"), (SubscriptionItemSupportedColumns.ItemOrder, "Line"),
            (SubscriptionItemSupportedColumns.ProductIdentifier, "Item"), (SubscriptionItemSupportedColumns.DisplayName, "Text"),
            (SubscriptionItemSupportedColumns.Quantity, "Qty"));

        var gateway = SyncToolHost.Gateway;
        // Item 501 on subscription 10 sits at order 1 with quantity 1 and name "Visit", so the row
        // changes its quantity and name.
        var item = new SalesSubscriptionItem { Id = 501, SubscriptionId = 10, Order = 1, ProductId = 7, Quantity = 1, DisplayName = "Visit" };
        var gold = new SalesSubscription { Id = 10, SystemName = "GOLD", Items = [item] };
        var product = new Product { Id = 7, Identifier = "P-7", IsFractionalQuantityAllowed = true };
        gateway.Reply("getSalesSubscriptionsPage", _ => json.Serialize(Response<GetSalesSubscriptionsPageResult>.Create(new GetSalesSubscriptionsPageResult { Entries = [gold], OverallEntryCount = 1 })));
        gateway.Reply("getSalesSubscription", _ => json.Serialize(Response<GetResult<SalesSubscription>>.Create(new GetResult<SalesSubscription>(GetResultCode.Success, gold))));
        // The same product answers lookups both by id 7 and by identifier P-7.
        gateway.Reply("getProducts", _ => json.Serialize(Response<IList<KeyedResult<int, Product>>>.Create([new KeyedResult<int, Product>(GetResultCode.Success, 7, product)])));
        gateway.Reply("getProductsByIdentifiers", _ => json.Serialize(Response<IList<KeyedResult<string, Product>>>.Create([new KeyedResult<string, Product>(GetResultCode.Success, "P-7", product)])));
        gateway.Reply("updateSalesSubscription", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));

        Run(controller, "Subscription Items");

        Assert.Empty(controller.Model.Errors);
        // The update must carry a change to item 501, and it must be sent for subscription 10, the
        // item's own subscription.
        var update = gateway.Calls.Where(it => it.Path.EndsWith("/updateSalesSubscription"))
            .Select(it => json.Deserialize<UpdateSalesSubscriptionCommand>(it.Body))
            .Single(it => it.ModelUpdates.OfType<ChangeSalesSubscriptionItemUpdate>().Any(u => u.ItemId == 501));
        Assert.Equal(10, update.EntityId);
    }

    [Fact]
    public void A_subscription_switched_to_sales_orders_sends_its_new_invoicing_method()
    {
        // SILVER row with AsOrder set to true.
        var (controller, json) = Step("synctool-subscriptions", "subscriptions.csv", "Plan;Name;AsOrder\nSILVER;Silver plan;true\n",
            (SubscriptionSupportedColumns.SystemName, "Plan"), (SubscriptionSupportedColumns.DisplayName, "Name"),
            (SubscriptionSupportedColumns.CreateAsSalesOrder, "AsOrder"));

        var gateway = SyncToolHost.Gateway;
        // The kept SILVER subscription is invoiced by Invoice, and its name matches the row, so
        // the invoicing method is the change to send.
        var silver = new SalesSubscription { Id = 20, SystemName = "SILVER", DisplayName = "Silver plan", Period = SalesSubscriptionPeriodKind.Monthly,
            InvoicingMethod = SalesSubscriptionInvoicingMethod.Invoice };
        gateway.Reply("getAllActionCodes", _ => json.Serialize(Response<IList<ActionCode>>.Create([])));
        gateway.Reply("getSalesSubscriptionsPage", _ => json.Serialize(Response<GetSalesSubscriptionsPageResult>.Create(new GetSalesSubscriptionsPageResult { Entries = [silver], OverallEntryCount = 1 })));
        gateway.Reply("updateSalesSubscription", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));

        Run(controller, "Subscriptions");

        Assert.Empty(controller.Model.Errors);
        var update = gateway.Calls.Where(it => it.Path.EndsWith("/updateSalesSubscription"))
            .Select(it => json.Deserialize<UpdateSalesSubscriptionCommand>(it.Body)).Single(it => it.EntityId == 20);
        // Exactly one invoicing settings update, carrying SalesOrder.
        Assert.Equal(SalesSubscriptionInvoicingMethod.SalesOrder, update.ModelUpdates.OfType<SalesSubscriptionInvoicingSettingsUpdate>().Single().InvoicingMethod);
    }

    [Fact]
    public void A_variant_row_with_a_yes_no_attribute_is_imported()
    {
        // Product A-1 with variant A-1-RED and "true" in the column mapped to AttributeElectric.
        // The variant and attribute destinations are given as plain strings.
        var (controller, json) = Step("synctool-variants", "variants.csv", "Item no;Variant;Electric\nA-1;A-1-RED;true\n",
            (ProductImportSupportedColumns.Identifier, "Item no"), ("VariantIdentifier", "Variant"), ("AttributeElectric", "Electric"));

        var gateway = SyncToolHost.Gateway;
        // Calls are counted before this run, so the assertions skip whatever earlier cases
        // recorded.
        var before = gateway.Calls.Count;
        // A Boolean attribute, id 61, whose SystemName is the part of the mapped destination name
        // after "Attribute".
        ProductAttribute electric = new() { Id = 61, SystemName = "Electric", Kind = ProductAttributeKind.Boolean };
        // Existing product 60 in category 1 with variant 62, zero weight and zero sizes, so the
        // row updates it instead of creating one.
        var product = new ProductPageEntry
        {
            Product = new Product { Id = 60, Identifier = "A-1", CategoryId = 1, Variants = [new ProductVariant { Id = 62, Identifier = "A-1-RED", ProductId = 60 }],
                Weight = Weight.GetZero(), Width = Length.GetZero(), Height = Length.GetZero(), Length = Length.GetZero() },
            OverridableProperties = new ProductOverridablePropertiesModel(),
        };
        gateway.Reply("getProductAttributes", _ => json.Serialize(Response<IList<ProductAttribute>>.Create([electric])));
        gateway.Reply("getAllSearchTagTypes", _ => json.Serialize(Response<IList<SearchTagType>>.Create([])));
        gateway.Reply("getAllSearchTags", _ => json.Serialize(Response<IList<SearchTag>>.Create([])));
        gateway.Reply("getSalesPriceTypes", _ => json.Serialize(Response<IList<SalesPriceType>>.Create([new SalesPriceType { Id = 1, SystemName = "Default" }])));
        gateway.Reply("getProductTemplates", _ => json.Serialize(Response<IList<ProductTemplate>>.Create([])));
        gateway.Reply("getAllStockDraftsInfo", _ => json.Serialize(Response<IReadOnlyList<StockDraftInfo>>.Create([])));
        gateway.Reply("getDefaultProductLocationOfOu", _ => json.Serialize(Response<GetResult<ProductLocation>>.Create(new GetResult<ProductLocation>(GetResultCode.Success, new ProductLocation { Id = 1, DisplayName = "Default" }))));
        gateway.Reply("getProductLocationPage", _ => json.Serialize(Response<GetProductLocationPageResult>.Create(new GetProductLocationPageResult())));
        gateway.Reply("getProductCategories", _ => json.Serialize(Response<IList<ProductCategory>>.Create([new ProductCategory { Id = 1, Identifier = "BIKES" }])));
        // Page 0 holds the product and later pages are empty.
        gateway.Reply("getProductPage", body => json.Serialize(Response<ProductPageResult>.Create(new ProductPageResult
        {
            Entries = json.Deserialize<GetProductPageRequest>(body).Offset == 0 ? [product] : [],
        })));
        gateway.Reply("updateProduct", _ => json.Serialize(Response<ProductUpdateResult>.Create(new ProductUpdateResult { Id = 60 })));
        gateway.Reply("updateProductVariant", _ => json.Serialize(Response<ProductVariantUpdateResult>.Create(new ProductVariantUpdateResult { Id = 62 })));

        Run(controller, "Products");

        Assert.Empty(controller.Model.Errors);
        // No createProduct after this run: the row matched the existing product.
        Assert.DoesNotContain(gateway.Calls.Skip(before), it => it.Path.EndsWith("/createProduct"));
        var update = gateway.Calls.Skip(before).Where(it => it.Path.EndsWith("/updateProductVariant"))
            .Select(it => json.Deserialize<UpdateProductVariantCommand>(it.Body)).Single(it => it.EntityId == 62);
        var value = update.ModelUpdates.OfType<SetProductVariantAttributeValueModelUpdate>().Single();
        // The attribute value is set on attribute 61 as true.
        Assert.Equal((61, true), (value.ProductAttributeId, value.BoolValue.Value));
        // The variant's name and cost prices, which the row leaves alone, are not sent (a null sent would clear them).
        var change = update.ModelUpdates.OfType<ChangeProductVariantModelUpdate>().Single();
        Assert.Equal((null, null, null), (change.DisplayName, change.CostPrice, change.DefaultCostPrice));
    }

    [Fact]
    public void ANewTermTakesItsDueDaysFromTheDateFormula()
    {
        // Days is empty and Formula is "14D", so the due days can come only from the formula.
        var (controller, json) = Step("synctool-import", "terms.csv", "Code;Name;Days;Formula\nN14;Net 14 days;;14D\n",
            (PaymentTermsImportAction.Identifier, "Code"), (PaymentTermsImportAction.DisplayName, "Name"),
            (PaymentTermsImportAction.PaymentDueDays, "Days"), (PaymentTermsImportAction.DueDateFormula, "Formula"));

        var created = new Dictionary<int, PaymentTerm>();
        var gateway = SyncToolHost.Gateway;
        // Calls are counted before this run, so only this run's updates are read.
        var before = gateway.Calls.Count;
        gateway.Reply("getPaymentTerms", _ => json.Serialize(ResponseList<KeyedResult<int, PaymentTerm>>.Create(new List<KeyedResult<int, PaymentTerm>>())));
        gateway.Reply("createPaymentTerm", body =>
        {
            var command = json.Deserialize<CreatePaymentTermCommand>(body);
            var id = created.Count + 1;
            created[id] = new PaymentTerm { Id = id, Identifier = command.Identifier, DisplayName = command.DisplayName };
            return json.Serialize(Response<int>.Create(id));
        });
        gateway.Reply("getPaymentTerm", body => json.Serialize(Response<GetResult<PaymentTerm>>.Create(
            new GetResult<PaymentTerm>(GetResultCode.Success, created[json.Deserialize<GetPaymentTermRequest>(body).Id]))));
        gateway.Reply("updatePaymentTerm", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));

        Run(controller, "Payment Terms");

        Assert.Empty(controller.Model.Errors);
        // The created term has no due days yet; the update that follows the create sets the formula's 14.
        var update = gateway.Calls.Skip(before).Where(it => it.Path.EndsWith("/updatePaymentTerm"))
            .Select(it => json.Deserialize<UpdatePaymentTermCommand>(it.Body).ModelUpdates.OfType<ChangePaymentTermModelUpdate>().Single())
            .ToList();
        // The stand-in keeps every call, and the other payment-terms case reads all updates: this one's are taken out again.
        for (var n = gateway.Calls.Count; n > 0 && gateway.Calls.TryDequeue(out var call); n--)
        {
            if (!call.Path.EndsWith("/updatePaymentTerm")) gateway.Calls.Enqueue(call);
        }
        // Exactly one update, with 14 due days.
        Assert.Equal(14, Assert.Single(update).PaymentDueDays.Value);
    }

    [Fact]
    public void AnInvoiceWhoseCustomerHasTwoEmailsIsComparedWithTheFirst()
    {
        var file = Path.Combine(Directory.CreateTempSubdirectory("synctool-import").FullName, "invoices.csv");
        File.WriteAllText(file, "No;Customer;Mail\n1001;K-7;\n");
        // Only CustomerEmail is mapped, to column Mail, and the row leaves that column empty.
        var controller = SyncToolHost.ControllerFor(file, (BaseFinancialEntityImportAction.CustomerEmail, "Mail"));
        // The options are built from the step's mappings, so CustomerEmail is a supported column
        // for the comparison.
        var options = new BaseOleDbImportOptions();
        options.InitializeSupportedColumns([.. controller.Model.Settings.ActiveStepSettings.DestinationSourceMappings]);
        var import = new ComparedInvoices(controller);
        var customer = new Qualara.Actors.Web.ServiceClients.Actor { Id = 7, Emails =
        [
            new() { Email = new() { Address = "sales@example.test" } },
            new() { Email = new() { Address = "books@example.test" } },
        ] };
        // Modification info for invoice 1001, carrying those options.
        var info = new BaseModificationInfo("1001") { ImportOptions = options };

        // The row has no email of its own, so the customer's is compared: it has two.
        import.Compare(customer, new ExternalInvoice { Identifier = 1001, CustomerIdentifier = "K-7" },
            new Qualara.Financial.Web.ServiceClients.Invoice { Identifier = "1001" }, info);

        // The first address in the customer's Emails list is recorded under CustomerEmail.
        Assert.Equal("sales@example.test", info.ModifiedValues[BaseFinancialEntityImportAction.CustomerEmail].Key);
    }

    [Fact]
    public void ALineWhoseSalesAccountIsUnknownTakesTheProductsCostPrice()
    {
        // No step runs here, so the path only satisfies ControllerFor.
        var controller = SyncToolHost.ControllerFor(Path.Combine(Path.GetTempPath(), "unused.csv"));
        // Product P-7 with cost price 12.5 in its overridable properties and an empty category.
        var entry = new ProductPageEntry
        {
            Product = new Product { Id = 7, Identifier = "P-7", Category = new ProductCategory() },
            OverridableProperties = new ProductOverridablePropertiesModel { CostPrice = 12.5m },
        };

        // Sales account 9999 is not among the financial accounts, which are emptied in Fill. The
        // line is still expected to get the product's cost price.
        var item = new FilledInvoiceItems(controller).Fill(entry, new ExternalInvoiceItem { ProductIdentifier = "P-7", SaleFinancialAccountNumber = 9999 });

        Assert.Equal(12.5m, item.CostPrice);
    }

    [Fact]
    public void ARenamedIntervalAccountSendsItsNewName()
    {
        // The file has only a header, because the update below is called directly.
        var (controller, json) = Step("synctool-accounts", "accounts.csv", "No;Name\n", (ChartOfAccountsImportAction.DisplayName, "Name"));
        SyncToolHost.Gateway.Reply("updateSumIntervalAccount", _ => json.Serialize(Response<UpdateAccountResult>.Create(new UpdateAccountResult { IsSuccess = true })));
        var options = new AccountsImportOptions();
        options.InitializeSupportedColumns([.. controller.Model.Settings.ActiveStepSettings.DestinationSourceMappings]);

        // The source renames interval account 3990 to "Revenue total" and keeps the 3000 to 3980
        // range of destination 8316, "Sales total". The name is therefore the only difference.
        new UpdatedIntervalAccounts(controller, options).Update(new ExternalAccount { AccountNumber = 3990, DisplayName = "Revenue total", FromAccountNumber = 3000, ToAccountNumber = 3980 },
            new SumIntervalAccount { Id = 8316, Number = 3990, DisplayName = "Sales total", AccountFromNumber = 3000, AccountToNumber = 3980 });

        var update = SyncToolHost.Gateway.Calls.Where(it => it.Path.EndsWith("/updateSumIntervalAccount")).Select(it => json.Deserialize<UpdateSumIntervalAccountCommand>(it.Body))
            .Single(it => it.EntityId == 8316);
        // DisplayName is read through ?.Value, so a name that was not sent compares as null and
        // fails the test.
        Assert.Equal("Revenue total", update.ModelUpdates.OfType<ChangeSumIntervalAccountModelUpdate>().Single().DisplayName?.Value);
    }

    [Fact]
    public void ACreditorCategoryKeepingItsCurrencyIsNotChanged()
    {
        var (controller, json) = Step("synctool-creditors", "creditors.csv", "Code;Currency\n",
            (CreditorCategoriesImportAction.SystemName, "Code"), (CreditorCategoriesImportAction.CurrencyCode, "Currency"));
        // Init is expected to read payment terms, currencies, financial accounts and VAT types.
        // Only currency 5, DKK, is given.
        SyncToolHost.Gateway.Reply("getPaymentTerms", _ => json.Serialize(ResponseList<KeyedResult<int, PaymentTerm>>.Create(new List<KeyedResult<int, PaymentTerm>>())));
        SyncToolHost.Gateway.Reply("getCurrencies", _ => json.Serialize(ResponseList<KeyedResult<int, Currency>>.Create(new ErrorOrValue<IList<KeyedResult<int, Currency>>>(
            [new(GetResultCode.Success, 5, new Currency { Id = 5, SystemName = "DKK", DisplayName = "Danish krone" })]))));
        SyncToolHost.Gateway.Reply("getFinancialAccounts", _ => json.Serialize(ResponseList<KeyedResult<int, FinancialAccount>>.Create(new ErrorOrValue<IList<KeyedResult<int, FinancialAccount>>>([]))));
        SyncToolHost.Gateway.Reply("getAllVatTypes", _ => json.Serialize(Response<IList<VatType>>.Create([])));
        var options = new CreditorCategoriesImportOptions();
        options.InitializeSupportedColumns([.. controller.Model.Settings.ActiveStepSettings.DestinationSourceMappings]);

        // The row gives currency code DKK, and category 31 holds currency id 5, which is DKK.
        var info = new ComparedCreditorCategories(controller, options).Compare(new ExternalCreditorCategory { SystemName = "SUP", CurrencyCode = "DKK" },
            new CreditorCategory { Id = 31, SystemName = "SUP", CurrencyId = 5 });

        // The code and the id name the same currency, so CurrencyCode is not reported as modified.
        Assert.False(info.IsFieldModified(CreditorCategoriesImportAction.CurrencyCode));
    }

    [Fact]
    public void WithoutAShopNameANewWebCategoryGoesToTheOnlyWebShop()
    {
        // Row "Tools" with no parent. The mappings include no shop column.
        var (controller, json) = Step("synctool-webcategories", "categories.csv", "Name;Parent;Description\nTools;;\n",
            (WebShopCategoryImportAction.Name, "Name"), (WebShopCategoryImportAction.Parent, "Parent"), (WebShopCategoryImportAction.Description, "Description"));
        var gateway = SyncToolHost.Gateway;
        // Exactly one webshop, id 3.
        gateway.Reply("getWebshopPage", _ => json.Serialize(Response<IList<Qualara.WebShop.Web.ServiceClients.Webshop>>.Create([new() { Id = 3, Name = "Shop", WooCommerceSettings = null! }])));
        // A request without Ids gets no root categories. A request that names Ids gets category
        // 601 back, the id that createWebshopCategory returns.
        gateway.Reply("getRootWebshopCategories", body => json.Serialize(Response<IList<Qualara.WebShop.Web.ServiceClients.WebshopCategory>>.Create(
            json.Deserialize<Qualara.WebShop.Web.ServiceClients.GetRootWebshopCategoriesRequest>(body).Ids == null ? [] : [new() { Id = 601, Name = "Tools" }])));
        gateway.Reply("createWebshopCategory", _ => json.Serialize(Response<int>.Create(601)));

        Run(controller, "WebShop Categories");

        Assert.Empty(controller.Model.Errors);
        var create = gateway.Calls.Where(it => it.Path.EndsWith("/createWebshopCategory"))
            .Select(it => json.Deserialize<Qualara.WebShop.Web.ServiceClients.CreateWebshopCategoryCommand>(it.Body)).Single(it => it.Name == "Tools");
        // The new category must go to webshop 3, the only one.
        Assert.Equal(3, create.WebshopId);
    }

    /// <summary>
    /// A step that reads the given rows as a semicolon-separated file, signed in to unit Main, which the gateway
    /// stand-in knows.
    /// </summary>
    private static (ModelController Controller, IJsonService Json) Step(string folder, string name, string rows,
        params (string Destination, string Source)[] mappings)
    {
        // Each call gets a new temp folder, and rows must include the header line.
        var file = Path.Combine(Directory.CreateTempSubdirectory(folder).FullName, name);
        File.WriteAllText(file, rows);
        var controller = SyncToolHost.ControllerFor(file, mappings);
        controller.Model.Settings.ActiveStepSettings.Delimiter = ";";
        controller.Model.ActiveSessionInfo.Token = "test-token";
        controller.Model.ActiveSessionInfo.OrganizationalUnit = "Main";
        var json = controller.Resolve<IJsonService>();
        // These three replies are registered on every call, and each case adds the replies its
        // action needs.
        SyncToolHost.Gateway.Reply("getOrganizationalUnits", _ => json.Serialize(Response<IList<OrganizationalUnit>>.Create([new OrganizationalUnit { Id = 1, DisplayName = "Main" }])));
        SyncToolHost.Gateway.Reply("getStockSetup", _ => json.Serialize(Response<StockSetup>.Create(new StockSetup { StockOuSettings = [] })));
        SyncToolHost.Gateway.Reply("createEventLogRecord", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));
        return (controller, json);
    }

    /// <summary>
    /// Runs the named action as an update run with its default parameters, as the first case does.
    /// </summary>
    private static void Run(ModelController controller, string actionName)
    {
        // Initialize runs after the case has registered its replies.
        controller.Initialize();
        var action = controller.Model.Actions[actionName];
        controller.Model.SelectedAction = action;
        foreach (var parameter in action.GetParameters())
        {
            controller.Model.Settings.ActiveStepSettings.Parameters.Add(parameter);
        }
        // An update run, as in the first case.
        controller.Model.OnlyCompare = false;
        action.Process(CancellationToken.None);
    }

    /// <summary>
    /// Calls the product-filling stage of InvoiceItemsImport on one item.
    /// </summary>
    private sealed class FilledInvoiceItems(ModelController controller) : InvoiceItemsImport(controller, new BaseOleDbImportOptions())
    {
        public ExternalInvoiceItem Fill(ProductPageEntry entry, ExternalInvoiceItem item)
        {
            // Empty lists, so no account number is known, 9999 included.
            _financialAccounts = [];
            _vatTypes = [];
            // The entry is put in _products under its identifier, so FetchProducts has it at hand.
            _products[entry.Product.Identifier] = entry;
            // FetchProducts fills the item in place, and the same instance is returned.
            FetchProducts([item]);
            return item;
        }
    }

    /// <summary>
    /// Runs the comparison and the update of one sum interval account.
    /// </summary>
    private sealed class UpdatedIntervalAccounts(ModelController controller, AccountsImportOptions options) : IntervalAccountsImport(controller, options)
    {
        public void Update(ExternalAccount source, SumIntervalAccount destination)
        {
            // The identifier is the account number as text: 3990 gives "3990".
            var info = new FinancialAccountModificationInfo { Identifier = source.AccountNumber.ToString(), ImportOptions = options };
            // GetModificationInfo fills info, and PersistUpdated then receives that same info with
            // the source and destination.
            GetModificationInfo(source, destination, info);
            PersistUpdated(info, source, destination);
        }
    }

    /// <summary>
    /// Calls the comparison stage of CreditorCategoriesImport on one category.
    /// </summary>
    private sealed class ComparedCreditorCategories(ModelController controller, CreditorCategoriesImportOptions options) : CreditorCategoriesImport(controller, options)
    {
        public CreditorCategoriesModifications Compare(ExternalCreditorCategory source, CreditorCategory destination)
        {
            // Init runs before the comparison, and the test registers the replies it reads.
            Init();
            var info = new CreditorCategoriesModifications { Identifier = source.SystemName, ImportOptions = options };
            GetModificationInfo(source, destination, info);
            return info;
        }
    }

    /// <summary>
    /// Calls the comparison stage of InvoicesImport with a customer given by hand.
    /// </summary>
    private sealed class ComparedInvoices(ModelController controller) : InvoicesImport(controller, new BaseOleDbImportOptions())
    {
        public void Compare(Qualara.Actors.Web.ServiceClients.Actor customer, ExternalInvoice source,
            Qualara.Financial.Web.ServiceClients.Invoice destination, BaseModificationInfo info)
        {
            // The customer is stored in Customers under the row's customer identifier, K-7, so the
            // comparison finds it there.
            Customers[source.CustomerIdentifier] = customer;
            GetModificationInfo(source, destination, info);
        }
    }
}
