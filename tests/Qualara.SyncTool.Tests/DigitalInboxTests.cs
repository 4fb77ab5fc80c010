/*
 * Tests the digital inbox import against the gateway shared through SyncToolHost. Each case
 * registers JSON replies per operation name, runs the code, then decodes the request bodies the
 * gateway recorded. Replies are serialized with the JSON service resolved from the controller
 * under test. The first case runs the whole action from the parameters its step is given. The
 * second case builds an InvoiceFactory directly over an already parsed PDF and a CustomerProvider,
 * so only the path that creates the invoice and its lines runs.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;
using Qualara.SyncTool.Actions.DigitalInboxAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The digital inbox import, run as a step: a pending message whose sender name does not match the step's
/// pattern is not processed automatically but moved to manual processing, with the reason logged on it. Also the
/// lines of an invoice forwarded to a customer, each on the product that its identifier or trade number names, with the
/// discount that the PDF gives it.
/// </summary>
public class DigitalInboxTests
{
    [Fact]
    public void AMessageFromAnUnexpectedSenderGoesToManualProcessing()
    {
        // Gateway is read from a static member of SyncToolHost, so the replies set here and the
        // recorded Calls live on an object that other tests reach as well. For that reason every
        // assertion below filters the calls by path and by id.
        var gateway = SyncToolHost.Gateway;
        var controller = new ModelController(new Model());
        controller.Model.ActiveSessionInfo.Token = "test-token";
        // Replies are serialized with the same IJsonService the controller resolves, so they use
        // the JSON settings that the code under test reads them with.
        var json = controller.Resolve<IJsonService>();
        // One pending message, id 41. Its sender address fits the step's SupplierEmail pattern,
        // but its name "Spam Shop" does not fit SenderNameRegEx.
        gateway.Reply("getIncomingEmailMessagePage", _ => json.Serialize(Response<IncomingEmailMessagePagedResult>.Create(new IncomingEmailMessagePagedResult
        {
            Entries = [new IncomingEmailMessage { Id = 41, Sender = new IncomingEmailMessageAddress { Email = "a@spam.test", Name = "Spam Shop" } }]
        })));
        // No actor matches any identifier that is asked for, so the lookup answers with an empty
        // keyed list rather than an error.
        gateway.Reply("getActorsByIdentifiers", _ => json.Serialize(Response<IList<KeyedResult<string, Actor>>>.Create(new List<KeyedResult<string, Actor>>())));
        // The move to manual processing reports IsSuccess, and the test then expects one log entry
        // on the same message.
        gateway.Reply("markIncomingEmailMessageForManualProcessing", _ => json.Serialize(Response<MarkIncomingEmailMessageForManualProcessingResult>.Create(
            new MarkIncomingEmailMessageForManualProcessingResult { IsSuccess = true })));
        gateway.Reply("addIncomingEmailMessageLogEntry", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));
        gateway.Reply("createEventLogRecord", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));

        // Initialize runs before the action is looked up in Actions by its display name.
        controller.Initialize();
        var action = controller.Model.Actions["Digital inbox import"];
        controller.Model.SelectedAction = action;
        // ActiveStepSettings is read after SelectedAction is set, and the parameters below are
        // added to it.
        var step = controller.Model.Settings.ActiveStepSettings;
        // Directory gets a fresh temp folder on each run.
        // MoveToManualProcessingOnSenderNameNoMatch is true and AiInvoiceExtractorFallbackEnable
        // is false, so the sender-name rule is the setting under test.
        var values = new Dictionary<string, string>
        {
            ["Directory"] = Directory.CreateTempSubdirectory("synctool-inbox").FullName,
            ["SupplierIdentifier"] = "S1",
            ["SupplierEmail"] = "*@spam.test",
            ["SenderNameRegEx"] = "^Trusted Supplier$",
            ["MoveToManualProcessingOnSenderNameNoMatch"] = "true",
            ["AiInvoiceExtractorFallbackEnable"] = "false",
        };
        // Every parameter the action declares is added to the step. A name found in values takes
        // that value, and any other parameter keeps its default.
        foreach (var parameter in action.GetParameters())
        {
            if (values.TryGetValue(parameter.ParameterName, out var value)) parameter.ParameterValue = value;
            step.Parameters.Add(parameter);
        }
        // This makes it an update run rather than a comparison, so the move to manual processing
        // is expected to be posted.
        controller.Model.OnlyCompare = false;
        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        // Each recorded move call is decoded to its MessageId. Exactly one is expected, for
        // message 41.
        var moved = gateway.Calls.Where(it => it.Path.EndsWith("/markIncomingEmailMessageForManualProcessing"))
            .Select(it => json.Deserialize<MarkIncomingEmailMessageForManualProcessingCommand>(it.Body).MessageId);
        Assert.Equal([41], moved);
        // Single: the message gets exactly one log entry, and its text must name the move.
        var log = gateway.Calls.Where(it => it.Path.EndsWith("/addIncomingEmailMessageLogEntry"))
            .Select(it => json.Deserialize<AddIncomingEmailMessageLogEntryCommand>(it.Body)).Single();
        Assert.Equal(41, log.MessageId);
        Assert.Contains("moved to manual processing", log.LogMessage);
    }

    /// <summary>
    /// Each row gives the identifier, trade number, parsed quantity, unit price and parsed line
    /// amount, then the expected quantity, product and manual discount. Quantity 2 at 40 with
    /// amount 60 gives a discount of 2*40-60 = 20, and quantity 1 at 40 with amount 0 gives 40.
    /// With no amount the discount is 0, and a missing quantity is expected as 0. Lowercase "b-100"
    /// is expected to land on "B-100".
    /// </summary>
    [Theory]
    [InlineData(null, "5701234000017", 2.0, 40.0, null, 2.0, "5701234000017", 0.0)]
    [InlineData("b-100", null, 1.0, 40.0, null, 1.0, "B-100", 0.0)]
    [InlineData("B-100", null, null, 40.0, null, 0.0, "B-100", 0.0)]
    // The PDF's own discount: a net price below the unit price, and a free line.
    [InlineData("B-100", null, 2.0, 40.0, 60.0, 2.0, "B-100", 20.0)]
    [InlineData("B-100", null, 1.0, 40.0, 0.0, 1.0, "B-100", 40.0)]
    public void AForwardedInvoiceLineGoesOnTheProductItNames(string identifier, string tradeNumber, double? quantity, double unitPrice,
        double? itemAmount, double expectedQuantity, string expectedProduct, double expectedDiscount)
    {
        var gateway = SyncToolHost.Gateway;
        var controller = new ModelController(new Model());
        controller.Model.ActiveSessionInfo.Token = "test-token";
        var json = controller.Resolve<IJsonService>();
        var customer = new Actor { Id = 12 };
        Product[] products = [new Product { Id = 7, Identifier = "B-100" }, new Product { Id = 8, Identifier = "5701234000017" }];
        // Only customer identifier K-126 resolves, to actor 12. Any other identifier gets an empty
        // list, so the invoice can be built only through the provider's K-126.
        gateway.Reply("getActorsByIdentifiers", body => json.Serialize(Response<IList<KeyedResult<string, Actor>>>.Create(
            json.Deserialize<GetActorsByIdentifiersRequest>(body).Identifiers.Contains("K-126") ? [new(GetResultCode.Success, "K-126", customer)] : [])));
        // One financial account, number 1000. This is the SalesAccountNumber that every product
        // info reply below carries.
        gateway.Reply("getFinancialAccounts", _ => json.Serialize(ResponseList<KeyedResult<int, FinancialAccount>>.Create(new ErrorOrValue<IList<KeyedResult<int, FinancialAccount>>>(
            [new(GetResultCode.Success, 1, new FinancialAccount { Id = 1, Number = 1000 })]))));
        // NotExists with a null value: the customer has no debtor category preferences.
        gateway.Reply("getActorDebtorPreferences", _ => json.Serialize(Response<GetResult<DebtorCategoryPreferences>>.Create(new GetResult<DebtorCategoryPreferences>(GetResultCode.NotExists, null))));
        // The products whose identifier is one of the codes asked, in any letter case.
        gateway.Reply("getProductPage", body =>
        {
            // Products are matched on BarCodes ignoring case, so "b-100" finds B-100. The trade
            // number finds product 8 because that product's Identifier is the same code. Only
            // offset 0 returns entries, so a paging loop stops at the second page.
            var request = json.Deserialize<GetProductPageRequest>(body);
            return json.Serialize(Response<ProductPageResult>.Create(new ProductPageResult
            {
                Entries = request.Offset == 0
                    ? [.. products.Where(it => request.BarCodes.Value.Contains(it.Identifier, StringComparer.OrdinalIgnoreCase)).Select(it => new ProductPageEntry { Product = it })]
                    : [],
            }));
        });
        // Echoes the requested product Id back with sales account 1000, whatever the product.
        gateway.Reply("getProductInfo", body => json.Serialize(Response<GetResult<ProductInfo>>.Create(new GetResult<ProductInfo>(GetResultCode.Success,
            new ProductInfo { Id = json.Deserialize<GetProductInfoRequest>(body).Id, SalesAccountNumber = 1000 }))));
        // No calculated discount lines, so the only discount the line is expected to carry is the
        // manual one taken from the PDF.
        gateway.Reply("getDiscountCalculation", _ => json.Serialize(Response<DiscountCalculationResult>.Create(new DiscountCalculationResult { Lines = [] })));
        gateway.Reply("addIncomingEmailMessageLogEntry", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));
        // The created invoice has id 126, which is compared below with what CreateInvoice returns.
        gateway.Reply("createInvoiceAndReserve", _ => json.Serialize(Response<CreateInvoiceResult>.Create(new CreateInvoiceResult { Invoice = new InvoiceReference { InvoiceId = 126 } })));
        // The description carries the row's inputs, so the matching line can be picked out of the
        // shared gateway's calls by the end of its display name.
        var description = $"Bike line {identifier ?? tradeNumber} {quantity} {itemAmount}";
        // A parsed PDF with one item. Quantity and amount are cast to nullable decimal, so a null
        // in the theory row stays null.
        var info = new ProcessingMessageInfo { ParsedPdfResult = new ParsedPdfResult
        {
            Items = { new ParsedItemResult { Identifier = identifier, GlobalTradeNumber = tradeNumber, Description = description, Quantity = (decimal?)quantity, UnitPrice = (decimal)unitPrice,
                ItemAmount = (decimal?)itemAmount } },
        } };

        // The factory gets the session container, the parsed info, a customer provider keyed to
        // K-126, message 126 in unit 1 and the model. CreateInvoice returns the new invoice id.
        var invoiceId = new InvoiceFactory(controller.SessionContainer, info, new CustomerProvider(controller.SessionContainer, controller.Model.Settings.ActiveStepSettings, "K-126"),
            new IncomingEmailMessage { Id = 126, OrganizationalUnitId = 1 }, controller.Model).CreateInvoice();

        // info.LogInfo is used as the failure message, so a failed run shows what the factory
        // logged.
        Assert.True(invoiceId == 126, info.LogInfo);
        // Lines are read from the CreateInvoiceItemModelUpdate entries of every
        // createInvoiceAndReserve call, and exactly one must end in this row's description.
        var line = gateway.Calls.Where(it => it.Path.EndsWith("/createInvoiceAndReserve"))
            .SelectMany(it => json.Deserialize<CreateInvoiceAndReserveCommand>(it.Body).ModelUpdates.OfType<CreateInvoiceItemModelUpdate>())
            .Single(it => it.InventoryItemData.DisplayName.EndsWith(description));
        // The four values are compared as one tuple, so a failure shows all of them. The unit
        // price is expected back unchanged as Price.
        Assert.Equal((expectedProduct, (decimal)expectedQuantity, (decimal)unitPrice, (decimal)expectedDiscount),
            (line.InventoryItemData.ProductIdentifier, line.Quantity, line.Price, line.ManualDiscountAmount));
    }
}
