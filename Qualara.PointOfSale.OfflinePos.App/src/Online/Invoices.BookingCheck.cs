/*
 * Builds a pre-booking check for one invoice by reloading it with its items and gathering warnings
 * and follow-up work from service clients resolved from the container. Text issues come from a
 * closed accounting period, a required but missing product instance, and original lines sold below
 * cost. A missing period is kept apart as a date problem. Open tasks and service-eligible
 * instances of the sales orders behind the invoice, plus an operator when exactly one order
 * exists, fill the returned InvoiceBookingCheck.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Invoices
{
    /// <summary>
    /// Throws InvalidOperationException when the lookup yields no invoice. Items are loaded because
    /// the cost check, the order ids and the attribute check all come from them.
    /// </summary>
    public async Task<InvoiceBookingCheck> CheckBookingAsync(IAppContainer clients, int invoiceId)
    {
        // Altid et friskt hentet billede – noten og ordren kan være ændret siden.
        Invoice invoice = (await clients.Resolve<IInvoiceApiServiceAsyncClient>()
                .GetInvoiceAsync(new GetInvoiceRequest
                {
                    Id = invoiceId,
                    PropertiesToLoad = InvoiceProperties.InvoiceItems.ToOptional()
                }))
            .UnwrapValue().GetValueOrDefault()
            ?? throw new InvalidOperationException(Texts.L("Fakturaen findes ikke længere i Sapera"));

        List<string> issues = [];
        string? dateProblem = null;
        // An invoice without a date is checked against the current time, so it is judged as if it
        // were booked now.
        DateTimeOffset date = invoice.InvoiceDate ?? DateTimeOffset.Now;
        InvoiceDateState state = await DateStateAsync(clients, invoice.OrganizationalUnitId, date);
        // Closed only adds a warning, while NoPeriod sets dateProblem, which is kept apart from
        // issues. Either state makes DateToConfirm carry the date, and any unhandled enum value
        // throws through ExhaustiveMatch.
        switch (state)
        {
            case InvoiceDateState.Closed:
                issues.Add(Texts.L("Fakturadatoen ligger i en lukket del af regnskabsperioden. Vælg en anden dato, hvis den ikke må bogføres der."));
                break;
            case InvoiceDateState.NoPeriod:
                dateProblem = Texts.L("Der er ingen regnskabsperiode for fakturadatoen. Vælg en anden dato, eller opret perioden i Sapera.");
                break;
            case InvoiceDateState.Open:
                break;
            default:
                throw ExhaustiveMatch.Failed(state);
        }

        // The settings call runs only when no product instance is linked. An empty result or a
        // value other than true adds nothing.
        if (invoice.ProductInstance?.ProductInstanceId is null
            && (await clients.Resolve<ISettingsApiServiceAsyncClient>()
                    .GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
                    {
                        CategorySystemName = "InvoiceCategory",
                        SettingSystemNames = ["InvoiceIsProductInstanceRequiredSetting"],
                        LevelId = new LevelId { Id = invoice.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                    }))
                .UnwrapValue()
                .FirstOrDefault()?.BoolValue == true)
            issues.Add(Texts.L("Der er ingen serienummervare på fakturaen."));

        // Only lines without OriginalInvoiceItemId count, taken in their Order. A null profit is
        // skipped, and a negative one is shown with two decimals using the Danish format provider.
        issues.AddRange((invoice.InvoiceItems ?? [])
            .Where(it => it.OriginalInvoiceItemId == null)
            .OrderBy(it => it.Order)
            .Select(it => (Item: it, Profit: Profit(it)))
            .Where(it => it.Profit is < 0)
            .Select(it =>
                Texts.LF("{0} sælges under kostpris (DB {1}).",
                    it.Item.InventoryItemData?.DisplayName ?? "", it.Profit!.Value.ToString("N2", Danish))));

        // Opgaverne på alle ordrer bag fakturaen, undtagen de lukkede.
        List<int> orderIds = (invoice.InvoiceItems ?? [])
            .Select(it => it.SalesOrderItemReference?.SalesOrderId).OfType<int>().Distinct().ToList();
        // Both order lookups are skipped when no item references a sales order. Tasks in the Done
        // state are dropped here, so neither task list includes them.
        List<SalesOrderTaskReference> orderTasks = orderIds.Count == 0
            ? []
            : (await clients.Resolve<ISalesOrderTasksApiServiceAsyncClient>()
                    .GetSalesOrdersTasksAsync(new GetSalesOrdersTasksRequest { SalesOrderIds = orderIds }))
                .UnwrapValue()
                .Where(it => it.TaskStateKind != Scheduling.Web.ServiceClients.TaskStateKind.Done)
                .ToList();

        // De instanser i ordrerne, der kan markeres som serviceret.
        List<int> instanceLines = orderIds.Count == 0
            ? []
            : ((await clients.Resolve<ISalesOrderApiServiceAsyncClient>()
                    .GetSalesOrderInstancesEligibleToBeMarkedServicedAsync(
                        new GetSalesOrderInstancesEligibleToBeMarkedServicedRequest { SalesOrderIds = orderIds }))
                .UnwrapValue().Instances
                ?.Select(it => it.Id).Distinct().ToList() ?? []);

        // Tasks with no start date become plain ids to complete. Dated tasks are deduplicated by
        // id and keep their title and start date so they can be asked about.
        InvoiceBookingCheck check = new(issues, dateProblem)
        {
            DateToConfirm = state != InvoiceDateState.Open ? date : null,
            OrganizationalUnitId = invoice.OrganizationalUnitId,
            TasksToComplete = orderTasks.Where(it => it.StartDate == null).Select(it => it.TaskId).Distinct().ToList(),
            TasksToAsk = orderTasks.Where(it => it.StartDate != null).DistinctBy(it => it.TaskId)
                .Select(it => new InvoiceOrderTask(it.TaskId, it.Title, it.StartDate)).ToList(),
            InstancesToService = instanceLines,

            // Kun ved én ordre.
            Operator = orderIds.Count == 1
                ? await OrderOperatorAsync(clients, orderIds[0], invoice.OrganizationalUnitId)
                : null,

            MissingAttributes = await MissingAttributesAsync(clients, invoice.InvoiceItems ?? [])
        };

        return check;
    }
}
