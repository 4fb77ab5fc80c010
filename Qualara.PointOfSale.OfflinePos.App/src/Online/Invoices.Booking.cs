/*
 * Wraps the invoice operations that the point of sale runs against the server. Each public method
 * does its remote work inside registerAccess.Session.CallAsync, resolves the service clients it
 * needs from the supplied clients, and unwraps the response. Most booking methods then turn a
 * result code into a localized Danish message, returning null on success so callers can treat null
 * as success. ResetAccountsAsync uses two sessions in sequence: the first reads the items and
 * their accounting data, the second saves the updates. EmailAsync and SendEmailAsync work as a
 * pair: the email form becomes an InvoiceEmail with one comma-joined recipient string, which
 * SendEmailAsync splits back into addresses.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.App;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Invoices
{
    /// <summary>
    /// Reads the InvoiceExportAfterBook setting of InvoiceCategory at the organizational-unit level
    /// and uses the first returned value's BoolValue.
    /// </summary>
    public async Task<bool> ExportAfterBookAsync(int organizationalUnitId) => await registerAccess.Session.CallAsync(async clients =>
    {
        var settings = clients.Resolve<ISettingsApiServiceAsyncClient>();
        var result = await settings.GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
        {
            CategorySystemName = "InvoiceCategory",
            SettingSystemNames = ["InvoiceExportAfterBook"],
            LevelId = new LevelId { Id = organizationalUnitId, TypeSystemName = "OrganizationalUnit" }
        });
        // An empty value list or a null BoolValue both yield false.
        var seenBy = result.UnwrapValue().FirstOrDefault()?.BoolValue ?? false;

        return seenBy;
    }, nameof(ExportAfterBookAsync));


    /// <summary>
    /// An empty id list returns a completed task without calling the server; the true returned
    /// inside only gives CallAsync a result type and is discarded, because the method returns a
    /// plain Task.
    /// </summary>
    public Task MarkServicedAsync(IReadOnlyList<int> instanceIds) =>
        instanceIds.Count == 0 ? Task.CompletedTask : registerAccess.Session.CallAsync(async clients =>
        {
            var products = clients.Resolve<IProductInstanceApiServiceAsyncClient>();
            var result = await products.MarkProductInstancesServicePerformedAsync(
                new MarkProductInstancesServicePerformedCommand { ProductInstanceIds = instanceIds });
            result.EnsureSuccess();
            return true;
        }, nameof(MarkServicedAsync));


    /// <summary>
    /// Same empty-list short cut as MarkServicedAsync; the ids are copied into a List because the
    /// command takes one.
    /// </summary>
    public Task CompleteOrderTasksAsync(IReadOnlyList<int> taskIds) =>
        taskIds.Count == 0 ? Task.CompletedTask : registerAccess.Session.CallAsync(async clients =>
        {
            var taskApi = clients.Resolve<ISalesOrderTasksApiServiceAsyncClient>();
            var result = await taskApi.CompleteSalesOrderTasksAsync(new CompleteSalesOrderTasksCommand
            {
                TaskIds = taskIds.ToList()
            });
            result.EnsureSuccess();
            return true;
        }, nameof(CompleteOrderTasksAsync));


    public async Task<string?> SendEanAsync(int invoiceId, string requisitionNumber,
        EanRequisites? before = null, EanRequisites? after = null)
    {
        // The nullable result code comes from UpdateEanRequisitesAsync, and the switch below maps
        // it to a message.
        var result = await registerAccess.Session.CallAsync(clients => UpdateEanRequisitesAsync(clients, invoiceId, requisitionNumber, before, after),
            nameof(SendEanAsync));

        // The `{ } code` arm matches only non-null values, so a null result still reaches the last
        // arm and becomes the requisition-number-required message; any unlisted non-null code
        // throws.
        return result switch
        {
            CreateInvoiceEanRequisitionResultCode.Success => null,
            CreateInvoiceEanRequisitionResultCode.InvoiceIsNotBooked => Texts.L("Fakturaen er ikke bogført."),
            CreateInvoiceEanRequisitionResultCode.CustomerIsMissing =>
                Texts.L("Kan ikke oprette EAN-afsendelse for en faktura uden kunde"),
            CreateInvoiceEanRequisitionResultCode.NoEan => Texts.L("EAN-nummer mangler"),
            CreateInvoiceEanRequisitionResultCode.NoCvr => Texts.L("CVR mangler"),
            CreateInvoiceEanRequisitionResultCode.InvalidEanRequisites =>
                Texts.L("CVR er ugyldig på kunde eller anden betaler"),
            CreateInvoiceEanRequisitionResultCode.EanSendingDisabled =>
                Texts.L("EAN-afsendelse er slået fra i Sapera"),
            CreateInvoiceEanRequisitionResultCode.NoItemsToExport => Texts.L("Fejl ved oprettelse af EAN-faktura"),
            { } code => throw ExhaustiveMatch.Failed(code),
            null => Texts.L("Rekvisitionsnummer er påkrævet for EAN-faktura")
        };
    }


    /// <summary>
    /// Recomputes the accounting data of every product item on the invoice and saves it with the
    /// manual-change flag cleared; throws if the invoice no longer exists or the save returns a
    /// non-success code.
    /// </summary>
    public async Task ResetAccountsAsync(int invoiceId)
    {
        var updates = await registerAccess.Session.CallAsync(async clients =>
        {
            var invoices = clients.Resolve<IInvoiceApiServiceAsyncClient>();
            var itemAccouting = clients.Resolve<ISalesItemAccountingApiServiceAsyncClient>();

            var response = await invoices.GetInvoiceAsync(new GetInvoiceRequest
            {
                Id = invoiceId,
                PropertiesToLoad = InvoiceProperties.InvoiceItems
            });
            var invoice = response.UnwrapValue().GetValueOrDefault()
                          ?? throw new InvalidOperationException(Texts.L("Fakturaen findes ikke længere i Sapera"));
            // The lifted comparison is false when InventoryItemData or ProductId is null, so only
            // items with a positive product id are kept; the later `!` depends on this filter.
            var items = (invoice.InvoiceItems ?? [])
                .Where(it => it.InventoryItemData?.ProductId > 0)
                .ToList();

            var result = new List<IModelUpdateContract<InvoiceModificationContext>>();
            // Accounting data is requested in batches of at most 50 keys, for example 120 items
            // give three requests of 50, 50 and 20.
            foreach (var batch in items.Chunk(50))
            {
                var financialData = (await itemAccouting.GetSalesItemsFinancialDataAsync(
                    new GetSalesItemsFinancialDataRequest
                    {
                        Keys = batch.Select(it => new SalesItemFinancialDataKey
                        {
                            ProductId = it.InventoryItemData!.ProductId,
                            OrganizationalUnitId = invoice.OrganizationalUnitId,
                            CustomerActorId = invoice.Customer?.ActorId,
                            IsExemptVat = it.IsExemptVat,
                            IsUsed = it.HasUsedVat,
                            ForceSaleAsNew = it.ForceSaleAsNew,
                            IsProductInstancePurchase = it.IsProductInstancePurchase
                        }).ToList()
                    })).UnwrapValue();
                // Zip pairs items with results by position and stops at the shorter sequence, so
                // it relies on the response order matching the keys; a result without a value
                // leaves its item unchanged.
                foreach (var (item, accountingResult) in batch.Zip(financialData))
                {
                    if (accountingResult.GetValueOrDefault() is not { } accounting) continue;
                    // Setting IsFinancialDataChangedManually to false marks the new accounts as
                    // computed rather than entered by hand.
                    result.Add(new ChangeInvoiceItemModelUpdate
                    {
                        ItemId = item.Id,
                        FinancialData = accounting,
                        IsFinancialDataChangedManually = false
                    });
                }
            }

            return result;
        }, nameof(ResetAccountsAsync));

        // With nothing to change, the second session call and the invoice update are skipped.
        if (updates.Count == 0) return;

        var updateResult = await registerAccess.Session.CallAsync(async clients =>
        {
            var invoices = clients.Resolve<IInvoiceApiServiceAsyncClient>();
            var response = await invoices.UpdateInvoiceAsync(
                new UpdateInvoiceCommand
                {
                    EntityId = invoiceId, ModelUpdates = updates
                });

            return response.UnwrapValue();
        }, nameof(ResetAccountsAsync));

        // The unsuccessful result code is placed into the message so the user can see why the save
        // failed.
        if (updateResult.Code != UpdateInvoiceResultCode.Success)
            throw new InvalidOperationException(Texts.LF("Sapera gemte ikke fakturaen: {0}", updateResult.Code));
    }
    

    /// <summary>
    /// Returns null on success or a localized reason; a result code this switch does not list
    /// throws instead.
    /// </summary>
    public async Task<string?> RetryBookingAsync(int invoiceId)
    {
        var result = await registerAccess.Session.CallAsync(async clients =>
        {
            var invoices = clients.Resolve<IInvoiceApiServiceAsyncClient>();
            var response = await invoices.RetryInvoiceAccountingBookingAsync(
                new RetryInvoiceAccountingBookingCommand { InvoiceId = invoiceId });
            return response.UnwrapValue();
        }, nameof(RetryBookingAsync));

        return result switch
        {
            RetryInvoiceAccountingBookingResultCode.Success => null,
            RetryInvoiceAccountingBookingResultCode.IncorrectState =>
                Texts.L("Fakturaen kan ikke bogføres igen i sin nuværende tilstand."),
            RetryInvoiceAccountingBookingResultCode.NoBookingError =>
                Texts.L("Fakturaens bogføring fejlede ikke."),
            RetryInvoiceAccountingBookingResultCode.AlreadyHaveAppendixNo =>
                Texts.L("Fakturaen er allerede bogført på et bilag."),
            RetryInvoiceAccountingBookingResultCode.FinancialGenerationError =>
                Texts.L("Sapera kunne ikke danne posteringerne. Se fejlen på fakturaen i Sapera."),
            { } code => throw ExhaustiveMatch.Failed(code)
        };
    }


    public async Task<string?> RebookAsync(int invoiceId)
    {
        var result = await registerAccess.Session.CallAsync(async clients =>
        {
            var invoices = clients.Resolve<IInvoiceApiServiceAsyncClient>();
            var response = await invoices.RebookInvoiceAccountingAsync(
                new RebookInvoiceAccountingCommand { InvoiceId = invoiceId });
            return response.UnwrapValue();
        }, nameof(RebookAsync));

        // On failure the message puts the overall code first and then each dispatch result as
        // identifier and code, joined by "; ". For example, overall code C and one dispatch result
        // with identifier 7 and code E give "C; 7: E".
        if (result.Code == RebookInvoiceAccountingResultCode.Success) return null;

        var distributions = (result.RebookDispatchResults ?? [])
            .Select(it => $"{it.Identifier}: {it.Code}");

        return Texts.LF("Sapera genbogførte ikke fakturaen: {0}",
            string.Join("; ", new[] { result.Code.ToString() }.Concat(distributions)));
    }


    public async Task<string?> BookAsync(int invoiceId)
    {
        var result = await registerAccess.Session.CallAsync(async clients =>
        {
            var invoices = clients.Resolve<IInvoiceApiServiceAsyncClient>();
            var response = await invoices.BookInvoiceAsync(new BookInvoiceCommand { InvoiceId = invoiceId });
            return response.UnwrapValue();
        }, nameof(BookAsync));

        // For PartSaleNotPossible each part-sale error is formatted by PartSaleError and joined
        // with "; "; a null error list leaves nothing after the colon. Any other failing code
        // falls back to a generic message with the code in parentheses.
        return result.Code switch
        {
            InvoiceBookResultCode.Success => null,
            InvoiceBookResultCode.AlreadyBooked => Texts.L("Fakturaen er allerede bogført."),
            InvoiceBookResultCode.PartSaleNotPossible => Texts.L("Sapera kunne ikke bogføre fakturaen") + ": " +
                                                  string.Join("; ",
                                                      (result.PartSaleErrors ?? [])
                                                      .Select(PartSaleError)),
            _ => Texts.L("Sapera kunne ikke bogføre fakturaen") + $" ({result.Code})."
        };
    }

    /// <summary>
    /// Builds one line as "label: reason (remaining)". The reason key is chosen with Texts.K and
    /// localized through Texts.L, and an unlisted kind throws.
    /// </summary>
    private static string PartSaleError(PartSaleError error)
    {
        string reason = Texts.L(error.Kind switch
        {
            PartSaleErrorKind.Sold => Texts.K("serienummervaren er solgt"),
            PartSaleErrorKind.ExceedsRemainingValue =>
                Texts.K("kostprisen er højere end serienummervarens restværdi"),
            PartSaleErrorKind.InstanceNotFound => Texts.K("serienummervaren findes ikke længere"),
            PartSaleErrorKind.LineHasInstance => Texts.K("delen kan ikke være en serienummervare"),
            PartSaleErrorKind.StockNotUsed => Texts.K("varen er en lagervare, men fakturaen bruger ikke lager"),
            PartSaleErrorKind.NotPositive => Texts.K("antal og beløb skal være positive"),
            { } code => throw ExhaustiveMatch.Failed(error.Kind)
        });
        // The remaining value is formatted with two decimals in Danish culture, so 1234.5 becomes
        // " (1.234,50)"; without a value the part is empty.
        string remaining = error.RemainingValue is { } remainingValue
            ? " (" + remainingValue.ToString("N2", System.Globalization.CultureInfo.GetCultureInfo("da-DK")) + ")"
            : "";
        // With an invoice item the label is "item (instance)", and the parentheses stay empty when
        // there is no product instance. Without an item the label is the instance text or null,
        // which leaves the label part empty.
        string? label = error.InvoiceItem is { } invoiceItem
            ? invoiceItem.DisplayValue + " (" + error.ProductInstance?.DisplayValue + ")"
            : error.ProductInstance?.DisplayValue;
        return $"{label}: {reason}{remaining}";
    }


    /// <summary>
    /// Makes two requests in one session and lists every subscription line before every rental
    /// line; rental dates are converted to local time and written as dd-MM-yyyy.
    /// </summary>
    public async Task<IReadOnlyList<string>> SubscriptionsAndRentalsAsync(int invoiceId) => await registerAccess.Session.CallAsync<IReadOnlyList<string>>(async clients =>
    {
        var invoices = clients.Resolve<IInvoiceApiServiceAsyncClient>();

        var subscriptionResponse = await invoices.GetInvoiceCustomerSubscriptionsAsync(
            new GetInvoiceCustomerSubscriptionsRequest
            {
                InvoiceId = invoiceId
            });

        var subscriptions = subscriptionResponse.UnwrapValue().Entities;

        var instances = (await invoices.GetInvoiceInstanceRentalsAsync(
            new GetInvoiceInstanceRentalsRequest
            {
                InvoiceId = invoiceId
            })).UnwrapValue().Entities;

        return subscriptions
            .Select(it => Texts.LF("Abonnement {0} #{1}", it.SubscriptionName, it.CustomerSubscriptionIdentifier))
            .Concat(instances.Select(it => Texts.LF("Udlejning {0} {1:dd-MM-yyyy} - {2:dd-MM-yyyy}",
                it.SubscriptionName, it.RentedFrom.ToLocalTime(), it.RentedTo.ToLocalTime())))
            .ToList();
    }, nameof(SubscriptionsAndRentalsAsync));


    /// <summary>
    /// Loads the server's email form for the invoice. Null or blank recipient addresses are
    /// dropped, the remaining ones are joined with ", ", and a null subject or body becomes an
    /// empty string.
    /// </summary>
    public async Task<InvoiceEmail> EmailAsync(int invoiceId)
    {
        var form = await registerAccess.Session.CallAsync(async clients =>
        {
            var invoices = clients.Resolve<IInvoiceApiServiceAsyncClient>();
            var response = await invoices.GetInvoiceReportEmailFormAsync(new GetInvoiceReportEmailFormRequest
            {
                SourceEntityId = invoiceId
            });
            return response.UnwrapValue();
        }, nameof(EmailAsync));

        var to = (form.To ?? [])
            .Select(it => it.Email)
            .Where(it => !string.IsNullOrWhiteSpace(it));
        return new InvoiceEmail(string.Join(", ", to), form.Subject ?? "", form.Body ?? "");
    }


    public async Task SendEmailAsync(int invoiceId, InvoiceEmail email)
    {
        // Accepts commas or semicolons as separators, trims each part and drops empty ones. For
        // example "a, ; b" gives two recipients, and each address also serves as the display name.
        var to = email.To.Split([',', ';'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(it => new EmailAndName(it, it))
            .ToList();
        // Throws before any server call when no recipient is left after splitting.
        if (to.Count == 0) throw new InvalidOperationException(Texts.L("Angiv en modtager."));

        await registerAccess.Session.CallAsync(async clients =>
        {
            var invoices = clients.Resolve<IInvoiceApiServiceAsyncClient>();
            var response = await invoices.SendInvoiceReportByEmailAsync(new SendInvoiceReportByEmailCommand
            {
                EntityId = invoiceId,
                To = to,
                Subject = email.Subject,
                Body = email.Body
            });
            // The unwrapped value is not used; unwrapping only lets a failed response surface
            // here.
            return response.UnwrapValue();
        }, nameof(SendEmailAsync));
    }
}
