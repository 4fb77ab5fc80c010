/*
 * Loads the data behind one tab of an open customer's detail view, on demand. ShowTabAsync records
 * the chosen tab and shows a busy state while a tab-specific service fetches that customer's
 * records into a page field. Most results are cached, so going back to a tab doesn't fetch again.
 * A failed load becomes a message in _error instead of escaping, and the busy flag is cleared
 * however the load ends.
 */
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class CustomersPage
{
            async Task ShowTabAsync(string tab)
            {
                // The tab is recorded before the open-customer check, so the selection is kept
                // even when no customer is open and nothing loads.
                _tab = tab;
                if (_open is not { } c) return;
                SayWhere();
                // Setting the busy flag and calling StateHasChanged before the first await lets
                // the page render its loading state while the fetch runs.
                _tabBusy = true;
                StateHasChanged();
                try
                {
                    switch (tab)
                    {
                        case "Sales":
                            // ??= fetches only while the field is null, so each cached field loads
                            // once. For example, opening Sales, leaving and coming back reuses
                            // _sales without a second call.
                            _sales ??= await History.ForCustomerAsync(c.Id);
                            break;
                        case "SalesOrders":
                            _orders ??= await Orders.ListAsync(null, Array.Empty<int>(), filter: new Online.SalesOrderListFilter() { CustomerId = c.Id });
                            break;
                        case "SalesOrderQuotes":
                            _quotes ??= await Docs.CustomerQuotesAsync(c.Id);
                            break;
                        case EntriesTab:
                            _entries ??= await CustomerList.EntriesAsync(c.Id);
                            break;
                        case "Invoices":
                            _invoices ??= await InvoiceList.ListAsync("", customerId: c.Id);
                            break;
                        case "ProductInstances":
                            _instances ??= await Instances.ListAsync(null, ownerId: c.Id);
                            break;
                        case "InventoryClaims":
                            _claims ??= await ClaimList.ListAsync(null, customerId: c.Id);
                            break;
                        case "InventoryEntries":
                            _stock ??= await StockHistory.ForCustomerAsync(c.Id);
                            break;
                        case "CustomerSubscriptions":
                            // Plain assignment is used here and for rental contracts because both
                            // tabs share _subscriptions with different kinds. A cached value could
                            // belong to the other tab, so each visit fetches again.
                            _subscriptions = await Lists.CustomerSubscriptionsAsync(c.Id, Qualara.Financial.Web.ServiceClients.SalesSubscriptionKind.Subscription);
                            break;
                        case "Surveys":
                            _surveys ??= await Lists.CustomerSurveysAsync(c.Id);
                            break;
                        case "CustomerRentalContracts":
                            _subscriptions = await Lists.CustomerSubscriptionsAsync(c.Id, Qualara.Financial.Web.ServiceClients.SalesSubscriptionKind.Rent);
                            break;
                        case "SmsMessages":
                            _sms ??= await Lists.CustomerSmsAsync(c.Id);
                            break;
                        case "CustomerSentEmails":
                            _mails ??= await Lists.CustomerMailsAsync(c.Id);
                            break;
                        case "CustomerDiscounts":
                            _discounts ??= await Lists.CustomerDiscountsAsync(c.Id);
                            break;
                        case "Dispatches":
                            _dispatches ??= await Lists.CustomerDispatchesAsync(c.Id);
                            break;
                        case "Tasks":
                            _tasks ??= await TaskList.CustomerTasksAsync(c.Id);
                            break;
                        case InterestTab:
                            _interest ??= await InterestCalc.CustomerHistoryAsync(c.Id);
                            break;
                        case "LoyaltyPrograms":
                            _loyalty ??= await CustomerList.LoyaltyHistoryAsync(c.Id);
                            // A tab name that matches no case loads nothing; only the busy flag is
                            // set and then cleared.
                            break;
                    }
                }
                catch (Exception ex) when (ex is not OutOfMemoryException)
                {
                    // The filter lets OutOfMemoryException propagate. An offline failure gets a
                    // fixed localized message, and any other exception gets its text from
                    // Errors.Report.
                    _error = ex is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex);
                }
                finally { _tabBusy = false; }
            }

        enum CustomerBulkAction { Archive, Unarchive, Delete, Enable, Disable, EnableWithConsent }
}
