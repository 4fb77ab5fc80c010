/*
 * Runs manually triggered exchanges with the E-Bike Connect HTTP service for one organizational
 * unit: exporting the product overview to CSV page by page, sending sold stock entries as sell-out
 * orders, and sending current stock as partner stock. Each public operation reads its inputs from
 * the active step parameters on ModelController.Settings and resolves service clients from
 * AppContainer. It calls HttpClient synchronously by blocking on the async calls and reports
 * progress through Report, which logs and appends to the selected action's job result. Sell-out
 * keeps a watermark per tenant and unit in Registry, so a later run continues after the last
 * fetched stock entry. Successful sell-out and stock runs stamp the connection through a fresh
 * EBikeConnectConnectionUpdater, and MarkRefreshTokenExpiredOnRejection can wrap a run to flag a
 * rejected refresh-token.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Core.DateAndTime;
using Qualara.EBikeConnectClient.Http;
using Qualara.EBikeConnectClient.Http.Models;
using Qualara.EBikeConnectClient.Inventory.Api;
using Qualara.EBikeConnectClient.Inventory.Models;
using Qualara.SyncTool.ApiFacades;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.OleDbConnector;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Test;

namespace Qualara.SyncTool.Actions.EBike
{
    /// <summary>
    /// Drives manually triggered E-Bike Connect interactions for a supplier.
    /// </summary>
    public class EBikeInteractionProcessor
    {
        /// <summary>
        /// Upper bound on the frame number length sent to E-Bike Connect; TruncateFrameNumber cuts
        /// longer serial numbers to this many characters.
        /// </summary>
        private const int MaxFrameNumberLength = 18;

        /// <summary>
        /// Only stores the collaborators. The operations read ModelController's settings, session
        /// and model when they run, so one instance follows whatever session is active at call
        /// time.
        /// </summary>
        public EBikeInteractionProcessor(EBikeConnectHttpClient httpClient, ITimeService timeService, ILog<TestEBikeConnectInteractionProcessor> log, ModelController modelController, IAppContainer appContainer)
        {
            HttpClient = httpClient;
            TimeService = timeService;
            Log = log;
            ModelController = modelController;
            AppContainer = appContainer;
        }

        public EBikeConnectHttpClient HttpClient { get; }
        public ITimeService TimeService { get; }
        public ILog<TestEBikeConnectInteractionProcessor> Log { get; }
        /// <summary>
        /// The only settable property. Every operation reads Settings, ActiveSessionInfo and Model
        /// from it when it runs, so replacing it changes what the next run uses.
        /// </summary>
        public ModelController ModelController { get; set; }
        public IAppContainer AppContainer { get; }

        /// <summary>
        /// A new updater is built for each use, so it carries the session info active at that
        /// moment rather than one captured at construction.
        /// </summary>
        private EBikeConnectConnectionUpdater CreateConnectionUpdater() => new(AppContainer, ModelController.ActiveSessionInfo, Log);

        /// <summary>
        /// Runs the given action and, if E-Bike Connect rejects the stored refresh-token ("invalid_grant" anywhere in
        /// the exception chain), marks the connection's refresh-token as expired and rethrows. All other exceptions
        /// and successful runs pass through unchanged.
        /// </summary>
        public void MarkRefreshTokenExpiredOnRejection(Action run)
        {
            try
            {
                run();
            }
            catch (Exception ex) when (IsInvalidRefreshToken(ex))
            {
                // Only this filtered case touches the connection. The bare throw rethrows the
                // original exception with its stack trace, so the caller still sees the failure.
                CreateConnectionUpdater().MarkRefreshTokenExpired();
                throw;
            }
        }

        /// <summary>
        /// Log.Info always runs; the job result is written only when an action is selected, because
        /// of the null-conditional call below.
        /// </summary>
        private void Report(string message)
        {
            Log.Info(message);
            // Also adds the message to the job result of the action being executed.
            ModelController.Model.SelectedAction?.AddToJobResult(message);
        }

        /// <summary>
        /// Pages through the E-Bike Connect product overview (including parts) and writes each page to the CSV file
        /// at the ExportPath, reporting the progress per page.
        /// </summary>
        public void ExportProducts()
        {
            // CompanyCode and ExportPath are used as read; only CustomerNumber is normalized
            // below.
            var stepParameters = ModelController.Settings;
            var companyCode = stepParameters.GetActiveStepParameterValue("CompanyCode");
            var customerNumber = stepParameters.GetActiveStepParameterValue("CustomerNumber");
            var exportPath = stepParameters.GetActiveStepParameterValue("ExportPath");

            // A blank or whitespace customer number becomes null, so the request asks for all
            // customers and the start message shows the all-customers label instead of an empty
            // value.
            if (string.IsNullOrWhiteSpace(customerNumber))
            {
                customerNumber = null;
            }

            // Fixed page size for the overview request; it is also printed in the start message.
            const int pageSize = 100;
            Report(string.Format(Properties.Resource.StatusEBikeExportFetching, companyCode, customerNumber ?? Properties.Resource.LabelEBikeAllCustomers, pageSize, exportPath));

            // One request object is reused for every page; only the paging model passed next to it
            // changes.
            var request = new Qualara.EBikeConnectClient.Inventory.Api.GetProductsRequest
            {
                CompanyCode = companyCode,
                CustomerNumber = customerNumber,
                IncludeParts = true
            };

            // page is zero-based when sent and is incremented right after each response, so after
            // the loop it holds the number of pages fetched.
            int page = 0;
            int productCount = 0;
            bool hasMore;
            do
            {
                // Blocks on the async send and unwrap, so each page is fully received before it is
                // written to the file.
                var pageResult = HttpClient.SendHttpRequestAsync<Qualara.EBikeConnectClient.Inventory.Api.GetProductsRequest, Qualara.EBikeConnectClient.Inventory.Api.ProductPageResult>(
                    EBikeConnectHttpConstants.Methods.ProductOverview,
                    request,
                    new EBikeConnectPagingModel(page, pageSize)).UnwrapValueAsync().GetAwaiter().GetResult();
                // The loop follows the server's pagination flag only, so it stops as soon as the
                // server says no more pages follow, whatever the page size was.
                hasMore = pageResult.Pagination.HasMore;
                page++;
                var products = pageResult.Products;
                int pageCount = products.Count;
                productCount += pageCount;
                // page was already incremented, so page == 1 is the first page: it overwrites the
                // file and every later page is appended. Example: three pages write with overwrite
                // true, false, false.
                ProductCsvExporter.ExportToCsv(products, exportPath, overwriteFile: page == 1);

                // The trailing label is filled in only while more pages follow; otherwise an empty
                // string takes that slot.
                var pageStatus = string.Format(Properties.Resource.StatusEBikeExportPage, page, pageCount, productCount, hasMore ? Properties.Resource.LabelEBikeMorePagesFollow : "");
                // The page status goes to Model.Information and the log but not through Report, so
                // single pages don't pile up in the job result.
                ModelController.Model.Information = pageStatus;
                Log.Info(pageStatus);
            }
            while (hasMore);

            // page now equals the pages fetched. Example: requests for pages 0, 1 and 2, with
            // hasMore false on the last one, leave page at 3.
            Report(string.Format(Properties.Resource.StatusEBikeExportDone, productCount, page, exportPath));
        }

        /// <summary>
        /// Reports sold parts to E-Bike Connect as sell-out orders: the organizational unit's stock entries since the
        /// last exported entity id (or since yesterday on the first run, or within the re-run window) are grouped by
        /// their stock appendix, mapped to the supplier's product numbers and sent as one order per appendix. The
        /// highest entity id is stored as the watermark for the next run.
        /// </summary>
        public void ReportSellOut()
        {
            // CustomerNumber is used as read here, without the blank-to-null step of
            // ExportProducts.
            var stepParameters = ModelController.Settings;
            var companyCode = stepParameters.GetActiveStepParameterValue("CompanyCode");
            var customerNumber = stepParameters.GetActiveStepParameterValue("CustomerNumber");
            var supplierIdentifier = stepParameters.GetActiveStepParameterValue("SupplierIdentifier");
            var ouId = ModelController.ActiveSessionInfo.OrganizationalUnitId;

            // Only null is rejected here; any other value, an empty one included, goes on to the
            // supplier lookup.
            if (supplierIdentifier == null)
            {
                throw new ArgumentException("Parameter supplierIdentifier cannot be null");
            }

            var actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
            var productPageEntriesFacade = AppContainer.Resolve<ProductPageEntriesFacade>();
            // Looks up actors in the Supplier role by this identifier without extra properties.
            // Only the first match is used, and no match ends the run before anything is fetched
            // or sent.
            var supplier = ActorIdentifiers.GetActorsByIdentifiersCompat(actorApiServiceClient, new GetActorsByIdentifiersRequest
            {
                Identifiers = new[] { supplierIdentifier },
                RoleSystemName = "Supplier",
                PropertiesToLoad = ActorProperties.None
            }).UnwrapValues().FirstOrDefault();
            if (supplier == null)
            {
                throw new ArgumentException("Cannot resolve supplier for supplier identifier " + supplierIdentifier);
            }

            var stockEntryApiServiceClient = AppContainer.Resolve<IStockEntryApiServiceClient>();
            // The watermark is stored as the export key "SellOutMaxExportedEntityId" under the source identifier
            // "EBike_" + the definition identifier.
            string sourceIdentifier = "EBike_" + stepParameters.DefinitionIdentifier;
            string tenant = ModelController.ActiveSessionInfo.Tenant;
            // The unit id, formatted without culture, is the parameter key, so each organizational
            // unit keeps its own watermark within a tenant and definition.
            string parameterString = ouId.ToString(CultureInfo.InvariantCulture);
            // Null means no watermark has been stored yet for this key, which selects the last-day
            // path on a normal run.
            int? exportedEntityId = Registry.GetEntityId(sourceIdentifier, tenant, parameterString, "SellOutMaxExportedEntityId");
            // exportedEntityId keeps the stored value for the final watermark calculation, while
            // previousEntityId becomes the first id to fetch below.
            int? previousEntityId = exportedEntityId;
            // A non-null window switches the run to re-run mode, where the date range replaces the
            // id-based selection.
            var reRun = GetSellOutReRunWindowOrNull(stepParameters);
            // The selection text picks one of three modes, in this order of precedence: the re-run
            // window (with a 'now' label for an open end), continue from the stored id + 1, or the
            // last day on a first run. Example: a stored id of 500 prints 501.
            string selectionReport = reRun != null
                ? string.Format(Properties.Resource.LabelEBikeSellOutReRun, reRun.Value.From, reRun.Value.To == null ? Properties.Resource.LabelEBikeSellOutReRunNow : reRun.Value.To.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                : previousEntityId.HasValue
                    ? string.Format(Properties.Resource.LabelEBikeSellOutFromEntityId, previousEntityId + 1)
                    : Properties.Resource.LabelEBikeSellOutFromLastDay;
            Report(string.Format(Properties.Resource.StatusEBikeSellOutStart, supplierIdentifier, companyCode, customerNumber ?? Properties.Resource.LabelEBikeNoCustomerNumber, selectionReport));

            // Turns the last exported id into the first id to fetch, so the entry at the watermark
            // is not sent twice; with a stored 500 the query starts at 501.
            if (previousEntityId.HasValue)
            {
                previousEntityId = previousEntityId + 1;
            }

            // Fetches every page. In normal mode the filter is StockEntryIdFrom when a watermark
            // exists, else entries created since now minus one day. In re-run mode only dates
            // apply: From at midnight of its day and To at the last tick of its day, so both days
            // are inclusive. Example: a window ending on day D covers entries up to D plus one day
            // minus one tick.
            var entries = EntityByPageRetriever.GetByPages(
                pageArgs => new GetStockEntryPageRequest
                {
                    Count = pageArgs.Count,
                    Offset = pageArgs.Offset,
                    OrganizationalUnitIds = new List<int> { ouId }.ToIList().ToOptional(),
                    StockEntryIdFrom = reRun == null ? previousEntityId.ToOptional() : null,
                    CreatedAtFrom = reRun == null ? (previousEntityId.HasValue ? null : DateTimeOffset.Now.AddDays(-1).ToOptional()) : new DateTimeOffset(reRun.Value.From).ToOptional(),
                    CreatedAtTo = reRun == null ? null : reRun.Value.To.HasValue ? new DateTimeOffset(reRun.Value.To.Value.AddDays(1).AddTicks(-1)).ToOptional() : null,
                    CountTo = 0m.ToOptional()
                },
                request => stockEntryApiServiceClient.GetStockEntryPage(request).UnwrapValue());
            // With nothing found, the watermark is left as is but the sales timestamp is still
            // set, so an empty run counts as a completed report.
            if (entries.Count == 0)
            {
                Report(Properties.Resource.StatusEBikeSellOutNothingToReport);
                CreateConnectionUpdater().SetSalesSentAt();
                return;
            }

            // The maximum is taken over all fetched entries, including those skipped later for
            // missing supplier data, so skipped entries are not fetched again by the next normal
            // run.
            int maxEntityId = entries.Max(ent => ent.Id);
            // One order per stock appendix: entries are grouped by their appendix object and the
            // groups are sent in ascending appendix id order.
            var groups = entries
                .GroupBy(ent => ent.Appendix)
                .OrderBy(appendix => appendix.Key.Id)
                .ToList();
            Report(string.Format(Properties.Resource.StatusEBikeSellOutEntriesFound, entries.Count, maxEntityId, groups.Count));

            // Counters for the final summary. Skips are counted per stock entry, while ordersSent
            // grows only after a send succeeds.
            int entriesWithoutSupplierProductNumber = 0;
            int entriesWithoutSupplierLink = 0;
            int ordersSent = 0;
            int positionsSent = 0;
            foreach (var appendix in groups)
            {
                var positions = new List<Position>();
                var entriesList = appendix.ToList();
                var productIds = entriesList.Select(ent => ent.ProductId).ToList();
                // Loads the group's products in one call together with their supplier links.
                // Keying by product id lets entries for the same product share one page entry;
                // ToDictionary throws if the facade returns the same product twice.
                var productsById = productPageEntriesFacade.GetByProductIds(productIds, ouId,
                    ProductProperties.Basic,
                    ProductPageEntryProperties.Suppliers).ToDictionary(it => it.Product.Id);
                // Holds the last id that produced a position; it stays null when every entry of
                // the group is skipped, and then no order is sent for the group.
                int? appendixMaxGeneratedEntityId = null;
                int stockEntryPositionCount = 0;
                // Entries are handled in id order, so positions appear in ascending stock entry
                // id.
                foreach (var ent in entriesList.OrderBy(ent => ent.Id))
                {
                    // A product missing from the lookup aborts the whole run. Orders for earlier
                    // appendices may already have been sent, and the watermark is not saved.
                    if (!productsById.TryGetValue(ent.ProductId, out var pageEntry))
                    {
                        throw new Exception("Cannot resolve product");
                    }

                    var product = pageEntry.Product;
                    // Takes the first link to this supplier that has a non-empty identifier;
                    // VariantId is not checked, so a variant-level link also qualifies.
                    var supplierLink = pageEntry.Suppliers.Value.FirstOrDefault(sup => sup.SupplierActorId == supplier.Id && !string.IsNullOrEmpty(sup.SupplierIdentifier));
                    if (supplierLink == null)
                    {
                        entriesWithoutSupplierLink++;
                        Log.Info($"E-Bike sell-out: skipping stock entry {ent.Id} ({product.Identifier}) - not linked to supplier {supplierIdentifier}.");
                        continue;
                    }

                    // The link was already filtered for a non-empty identifier, so only a
                    // whitespace-only identifier reaches the branch below.
                    var supplierProductNumber = supplierLink.SupplierIdentifier;
                    if (string.IsNullOrWhiteSpace(supplierProductNumber))
                    {
                        entriesWithoutSupplierProductNumber++;
                        Log.Warn($"E-Bike sell-out: skipping stock entry {ent.Id} ({product.Identifier}) - the supplier has no product number on the product.");
                        continue;
                    }

                    // The order line reference is the stock entry id; the frame number is the serial number of the
                    // stock entry's product instance, if any.
                    positions.Add(new Position
                    {
                        OrderLineCustomerReference = ent.Id.ToString(),
                        ProductQualifier = "",
                        ProductIdentifier = supplierProductNumber,
                        ProductDescription = ent.Description,
                        Quantity = ent.Count * -1,
                        Framenumber = ent.ProductInstance == null
                            ? null
                            : new List<FrameNumber>
                            {
                                new FrameNumber
                                {
                                    // Serial numbers longer than the limit are cut, and a warning
                                    // is logged with the stock entry id as context.
                                    Framenumber = TruncateFrameNumber(ent.ProductInstance.SerialNumber, $"E-Bike sell-out: stock entry {ent.Id}")
                                }
                            }
                    });
                    stockEntryPositionCount++;
                    appendixMaxGeneratedEntityId = ent.Id;
                }

                var appendixMaxEntityId = appendixMaxGeneratedEntityId;
                if (appendixMaxEntityId == null)
                {
                    Log.Info($"E-Bike sell-out: appendix {appendix.Key.AppendixNo} produced no positions to send (every stock entry was skipped).");
                }
                else
                {
                    // The appendix's source identifier, falling back to the plain appendix number.
                    string appendixSourceIdentifier = appendix.Key.Source?.SourceIdentifier ?? appendix.Key.AppendixNo.ToString();
                    // Joins the positions one per line for the log; each line is whatever
                    // Position's string form yields.
                    string positionText = string.Join(Environment.NewLine, positions.Select(position => position));
                    // The order date is the date part of the appendix's last modification time,
                    // not the creation time of its stock entries.
                    var orderDate = appendix.Key.CreatedInfo.ModifiedAt.Date;
                    // Added before the send. A failed send rethrows and ends the run, so the final
                    // summary is reported only when every send succeeded.
                    positionsSent += stockEntryPositionCount;
                    Log.Info($"E-Bike sell-out: sending order for appendix {appendixSourceIdentifier} (OrderDate {orderDate:yyyy-MM-dd}) - {positions.Count} position(s).{Environment.NewLine}{positionText}");
                    // Each command carries exactly one order. The order is referenced by the
                    // appendix source identifier and holds a copy of the positions list.
                    var command = new RegisterSellOutCommand
                    {
                        CompanyCode = companyCode,
                        CustomerNumber = customerNumber,
                        Orders = new List<Order>
                        {
                            new Order
                            {
                                OrderCustomerReference = appendixSourceIdentifier,
                                OrderDate = orderDate,
                                Positions = positions.ToList()
                            }
                        }
                    };
                    try
                    {
                        var responseResult = HttpClient.SendHttpRequestAsync<RegisterSellOutCommand, Unit>(
                            EBikeConnectHttpConstants.Methods.SellOut,
                            command).GetAwaiter().GetResult();
                        // The order is counted as sent only after EnsureSuccess returns.
                        responseResult.EnsureSuccess();
                        ordersSent++;
                        Log.Info($"E-Bike sell-out: order for appendix {appendixSourceIdentifier} sent OK (status {responseResult.StatusCode}).");
                    }
                    catch (TaskCanceledException ex)
                    {
                        // Timeouts and cancellations get their own log text. Both handlers
                        // rethrow, so the first failed order stops the run before the watermark is
                        // updated.
                        Log.Error($"E-Bike sell-out: order for appendix {appendixSourceIdentifier} failed - the HTTP call timed out or was cancelled. Exception: {ex}");
                        throw;
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"E-Bike sell-out: order for appendix {appendixSourceIdentifier} failed: {ex}");
                        throw;
                    }
                }
            }

            // In a re-run the stored watermark must not move backwards, so the larger of the
            // stored and fetched maximum is kept; otherwise the fetched maximum is used. Example:
            // stored 900 with a re-run maximum of 450 keeps 900.
            int totalMaxEntityId = (reRun != null && exportedEntityId.HasValue)
                ? Math.Max(exportedEntityId.Value, maxEntityId)
                : maxEntityId;
            string reportText = string.Format(Properties.Resource.StatusEBikeSellOutDone, ordersSent, positionsSent, entriesWithoutSupplierLink, entriesWithoutSupplierProductNumber, totalMaxEntityId);
            Report(reportText);

            // The watermark is saved only after every appendix went through, and the sales
            // timestamp is set after that.
            Registry.SetEntityId(sourceIdentifier, tenant, parameterString, "SellOutMaxExportedEntityId", totalMaxEntityId);

            CreateConnectionUpdater().SetSalesSentAt();
        }

        /// <summary>
        /// Returns the serial number as frame number, truncated (and logged) when it is longer than
        /// MaxFrameNumberLength characters.
        /// </summary>
        private string TruncateFrameNumber(string serialNumber, string logContext)
        {
            // Lengths up to and including the limit pass unchanged; a 20-character serial number
            // comes back as its first 18 characters.
            if (serialNumber.Length <= MaxFrameNumberLength)
            {
                return serialNumber;
            }

            var truncated = serialNumber[..MaxFrameNumberLength];
            Log.Warn($"{logContext} - frame number '{serialNumber}' is longer than {MaxFrameNumberLength} characters; sending '{truncated}'.");
            return truncated;
        }

        /// <summary>
        /// The period filter of the sell-out run: an empty "ReRunFromDate" (the default) means the normal run and
        /// returns null; "ReRunFromDate" only means a re-run from that day with an open end; "ReRunFromDate" +
        /// "ReRunToDate" means a re-run from that day until that day. Both days are inclusive.
        /// </summary>
        private static (DateTime From, DateTime? To)? GetSellOutReRunWindowOrNull(Qualara.SyncTool.Sync.BaseClasses.Settings settings)
        {
            // An empty or whitespace from-date turns re-run mode off whatever ReRunToDate holds,
            // so a to-date alone is ignored.
            string fromText = settings.GetActiveStepParameterValue("ReRunFromDate");
            if (string.IsNullOrWhiteSpace(fromText))
            {
                return null;
            }

            string toText = settings.GetActiveStepParameterValue("ReRunToDate");
            // Dates are parsed with the Danish culture, regardless of the machine's default culture.
            var culture = CultureInfo.GetCultureInfo("da-DK");
            // DateTimeStyles.None keeps any time part that was parsed; the returned bounds use
            // only the .Date part.
            if (!DateTime.TryParse(fromText, culture, DateTimeStyles.None, out var from))
            {
                throw new ArgumentException($"ReRun: could not parse ReRunFromDate='{fromText}' as a date (expected e.g. 2026-06-02).");
            }

            if (string.IsNullOrWhiteSpace(toText))
            {
                // No END - keep the end open.
                return (from.Date, null);
            }

            // An end day is set.
            if (!DateTime.TryParse(toText, culture, DateTimeStyles.None, out var to))
            {
                throw new ArgumentException($"ReRun: could not parse ReRunToDate='{toText}' as a date (expected e.g. 2026-10-07).");
            }

            // Equal days are allowed and give a one-day window; only a to-day strictly before the
            // from-day is rejected.
            if (to.Date < from.Date)
            {
                throw new ArgumentException($"ReRun: ReRunToDate ({to:yyyy-MM-dd}) is before ReRunFromDate ({from:yyyy-MM-dd}).");
            }

            // Times of day are dropped here; ReportSellOut extends To to the end of that day.
            return (from.Date, to.Date);
        }

        /// <summary>
        /// Reports the stock of the organizational unit's products whose main supplier is the selected supplier to
        /// E-Bike Connect, per product or per variant with a supplier product number. Serial-tracked units are sent
        /// one line per frame number, the remainder on a line without frame number. Each call is attempted up to
        /// three times; a rejected refresh-token or an unauthorized customer aborts the run, other failures are
        /// recorded as errors. The stock data is marked as sent only when nothing failed.
        /// </summary>
        public void ReportStockLevel()
        {
            var stepParameters = ModelController.Settings;
            var companyCode = stepParameters.GetActiveStepParameterValue("CompanyCode");
            var customerNumber = stepParameters.GetActiveStepParameterValue("CustomerNumber");
            var supplierIdentifier = stepParameters.GetActiveStepParameterValue("SupplierIdentifier");
            var ouId = ModelController.ActiveSessionInfo.OrganizationalUnitId;

            // Only null is rejected; any other value goes on to the supplier lookup.
            if (supplierIdentifier == null)
            {
                throw new ArgumentException("Parameter supplierIdentifier cannot be null");
            }

            var actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
            var productApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
            var stockSummaryApiServiceClient = AppContainer.Resolve<IStockSummaryApiServiceClient>();
            // Same Supplier-role lookup as in ReportSellOut; only the first match is used, and no
            // match ends the run before any stock is read.
            var supplier = ActorIdentifiers.GetActorsByIdentifiersCompat(actorApiServiceClient, new GetActorsByIdentifiersRequest
            {
                Identifiers = new[] { supplierIdentifier },
                RoleSystemName = "Supplier",
                PropertiesToLoad = ActorProperties.None
            }).UnwrapValues().FirstOrDefault();
            if (supplier == null)
            {
                throw new ArgumentException("Cannot resolve supplier " + supplierIdentifier);
            }

            // Fetches the unit's products whose main supplier is this supplier, with a stock count
            // range from 1 and no upper bound. Stock counts and supplier links are loaded with
            // them.
            IList<ProductPageEntry> productPageEntries = EntityByPageRetriever.GetByPages(
                pageArgs => new GetProductPageRequest
                {
                    Count = pageArgs.Count,
                    Offset = pageArgs.Offset,
                    OrganizationalUnitId = ouId.ToOptional(),
                    MainSupplierActorIds = new List<int> { supplier.Id }.ToIList().ToOptional(),
                    StockCountRange = new RangeWithComparisonKind<decimal?>((decimal?)1, null).ToOptional(),
                    PropertiesToLoad =  ProductProperties.Basic.ToOptional(),
                    PageEntryPropertiesToLoad = (ProductPageEntryProperties.StockCount |
                                                 ProductPageEntryProperties.Suppliers).ToOptional()
                },
                r => productApiServiceClient.GetProductPage(r).UnwrapValue());

            // No such products still sets the stock timestamp, so an empty run counts as reported.
            if (productPageEntries.Count == 0)
            {
                Report(string.Format(Properties.Resource.StatusEBikeStockNothingOnStock, supplierIdentifier));
                CreateConnectionUpdater().SetStockDataSentAt();
                return;
            }

            // How long one E-Bike request may take before it counts as timed out.
            const int minimumTimeoutMinutes = 1;
            // A missing parameter uses the default. A value below one minute also falls back to
            // the default, not to the minimum.
            int requestTimeoutMinutes = stepParameters.GetActiveStepIntOrNullParameterValue("RequestTimeoutMinutes") ?? EBikeProductSettingNames.DefaultRequestTimeoutMinutes;
            if (requestTimeoutMinutes < minimumTimeoutMinutes)
            {
                requestTimeoutMinutes = EBikeProductSettingNames.DefaultRequestTimeoutMinutes; // silently 10 minutes if the value is less than 1
            }
            // Minutes become milliseconds in long arithmetic and are capped at int.MaxValue, so a
            // large setting cannot overflow. Example: 10 minutes gives 600000 ms.
            int timeoutMs = (int)Math.Min((long)requestTimeoutMinutes * 60000, int.MaxValue);
            Report(string.Format(Properties.Resource.StatusEBikeStockStart, productPageEntries.Count, supplierIdentifier, requestTimeoutMinutes));
            // The counters and lists are captured by the local ReportOneProduct, which raises
            // reportedCount and failedCount. skippedVariantCount counts variants without stock;
            // skippedCounted counts products and variants without a supplier number.
            int reportedCount = 0;
            int skippedVariantCount = 0;
            int skippedCounted = 0;
            int failedCount = 0;
            var reportedProducts = new List<string>();
            var skippedProducts = new List<string>();
            var failedProducts = new List<string>();

            foreach (var productPageEntry in productPageEntries)
            {
                // A heartbeat for each product, each variant and each retry wait lets the watchdog
                // see progress during long runs.
                WatchdogRunner.Heartbeat(ModelController.Model.OpId);
                var product = productPageEntry.Product;

                // Only links to this supplier with a non-blank number count. A link without
                // VariantId gives the product-level number; links with one give per-variant
                // numbers.
                var productSuppliers = productPageEntry.Suppliers.Value.Where(sup => sup.SupplierActorId == supplier.Id && !string.IsNullOrWhiteSpace(sup.SupplierIdentifier)).ToList();
                var variantSuppliers = productSuppliers.Where(sup => sup.VariantId != null).Select(sup => (sup.VariantId.GetValueOrDefault(), sup.SupplierIdentifier)).ToList();
                var productSupplier = productSuppliers.FirstOrDefault(sup => sup.VariantId == null);
                // Products without a usable link are skipped before any stock is queried.
                if (productSupplier == null && variantSuppliers.IsEmpty())
                {
                    skippedCounted++;
                    skippedProducts.Add(product.Identifier);
                    Log.Warn("E-Bike stock report: skipping product " + product.Identifier + " - no supplier product number found.");
                    continue;
                }
                // Each returned row may carry a variant and a product instance; these decide below
                // whether the product is reported whole or per variant.
                var stockRows = stockSummaryApiServiceClient.GetProductStockSummary(new GetProductStockSummaryRequest
                {
                    GroupByProductInstances = true.ToOptional(), // serial-tracked units: one summary row per unit instead of one row with a count
                    ProductId = product.Id,
                    OrganizationalUnitId = ouId.ToOptional()
                }).UnwrapValue();

                // The product-level number is used only when no variant numbers exist. Once any
                // variant number exists, the product is reported per variant and the product-level
                // number is ignored.
                if (productSupplier != null && variantSuppliers.IsEmpty()) // no variant suppliers
                {
                    ReportOneProduct(product.Identifier, productSupplier.SupplierIdentifier, product.DisplayName, stockRows);
                    continue;
                }

                // Per variant: stock on the product level (no variant) is not reported.

                var stockRowsByVariantId = stockRows.Where(sri => sri.ProductVariantId != null).GroupBy(sri => sri.ProductVariantId.GetValueOrDefault()).ToDictionary(it => it.Key, it => it.ToList());
                // Each variant number is reported on its own with only that variant's rows. The
                // variant's identifier and display name come from the first row that carries a
                // ProductVariant.
                foreach (var variantSupplier in variantSuppliers)
                {
                    WatchdogRunner.Heartbeat(ModelController.Model.OpId);

                    // GetOrDefault yields null for a variant without stock rows, and such a
                    // variant is skipped below.
                    var variantSummaryItems = stockRowsByVariantId.GetOrDefault(variantSupplier.Item1);
                    var productVariant = variantSummaryItems != null
                        ? variantSummaryItems.Select(sri => sri.ProductVariant).FirstOrDefault(it => it != null)
                        : null;
                    var variantName = productVariant?.Identifier;
                    // Falls back to the numeric variant id when no row carried a variant
                    // identifier. Example: product P with variant 17 and no identifier gives 'P
                    // (17)'.
                    var variantLabel = product.Identifier + " (" + (variantName ?? variantSupplier.Item1.ToString()) + ")";
                    if (variantSummaryItems.IsNullOrEmpty())
                    {
                        skippedVariantCount++;
                        Log.Info("E-Bike stock report: skipping variant " + variantLabel + " - nothing on stock on that variant.");
                        continue;
                    }

                    var displayName = productVariant?.DisplayName;
                    // The variant display name is appended to the product's only when it is not
                    // blank.
                    var productDisplayName = String.IsNullOrWhiteSpace(displayName) ? product.DisplayName : product.DisplayName + " - " + displayName;
                    ReportOneProduct(variantLabel, variantSupplier.Item2, productDisplayName, variantSummaryItems);
                }

                // Variants with stock rows but no supplier number are counted as skipped, one
                // count per variant.
                var variantsWithoutSupplierNumber = stockRowsByVariantId.Keys.Where(variantId => variantSuppliers.All(sup => sup.Item1 != variantId)).ToList();
                if (!variantsWithoutSupplierNumber.IsEmpty())
                {
                    skippedCounted += variantsWithoutSupplierNumber.Count;
                    skippedProducts.Add(string.Format(Resource.LabelEBikeStockVariantsWithoutSupplierNumber, product.Identifier, variantsWithoutSupplierNumber.Count));
                    Log.Warn($"E-Bike stock report: {product.Identifier} - {variantsWithoutSupplierNumber.Count} variant(s) with stock have no supplier product number and were not reported.");
                }
                // Stock booked without a variant is only logged, not sent or counted, because this
                // product is reported per variant.
                decimal notReportedCount = (decimal)stockRows.Where(sri => sri.ProductVariantId == null).Sum(sri => sri.Count);
                if (notReportedCount != 0)
                {
                    Log.Warn($"E-Bike stock report: {product.Identifier} - {notReportedCount} unit(s) are booked on the product without a variant and were not reported (the product is reported per variant).");
                }
            }

            // The summary is reported before the lists, so the counts come first in the job
            // result.
            string doneText = string.Format(Resource.StatusEBikeStockDone, reportedCount, skippedCounted, skippedVariantCount, failedCount);
            Report(doneText);
            if (!reportedProducts.IsEmpty())
            {
                Report(string.Format(Resource.StatusEBikeStockReportedList, reportedProducts.AsJoinedString()));
            }

            if (!skippedProducts.IsEmpty())
            {
                Report(string.Format(Resource.StatusEBikeStockSkippedList, skippedProducts.AsJoinedString()));
            }

            if (!failedProducts.IsEmpty())
            {
                Report(string.Format(Resource.StatusEBikeStockFailedList, failedProducts.AsJoinedString()));
            }

            // The stock timestamp is set only when no product used up its attempts; an aborted run
            // never gets here because its exception leaves the method.
            if (failedCount == 0)
            {
                CreateConnectionUpdater().SetStockDataSentAt();
            }

            // Local function that uses the enclosing run's counters, lists, company and customer
            // numbers and timeoutMs. It builds the lines for one product or variant and sends them
            // as one command.
            void ReportOneProduct(string label, string supplierProductNumber, string description, IList<GetProductStockSummaryResultItem> stockRows)
            {
                const int maxAttempts = 3;
                // The stock date is today's date from TimeService and is shared by all lines of
                // this command.
                var stockDate = TimeService.GetNow().Date;
                // The total over all rows, including rows with a zero or negative count.
                decimal stockCount = stockRows.Sum(sri => sri.Count);
                // Each row with a product instance and a positive count becomes one line with
                // quantity 1 and that instance's frame number.
                var serialNumbersString = stockRows.Where(sri => sri.ProductInstance != null && sri.Count > 0).ToList();
                var lines = serialNumbersString
                    .Select(sri => new Qualara.EBikeConnectClient.Inventory.Models.PartnerProduct
                    {
                        ProductIdentifier = supplierProductNumber,
                        ProductDescription = description,
                        Quantity = 1,
                        StockDate = stockDate,
                        StockCondition = StockCondition.Used,
                        Framenumber = new List<FrameNumber>
                        {
                            new FrameNumber
                            {
                                Framenumber = TruncateFrameNumber(sri.ProductInstance.SerialNumber, $"E-Bike stock report: {label} / {supplierProductNumber}")
                            }
                        }
                    }).ToList();
                // Units not covered by a serial line. Example: a count of 5 with 3 serial rows
                // leaves 2 on a line without frame number.
                var remainderCount = stockCount - serialNumbersString.Count; // units not covered by a serial number
                if (remainderCount > 0)
                {
                    lines.Add(new Qualara.EBikeConnectClient.Inventory.Models.PartnerProduct
                    {
                        ProductIdentifier = supplierProductNumber,
                        ProductDescription = description,
                        Quantity = remainderCount,
                        StockDate = stockDate,
                        StockCondition = StockCondition.Used,
                        Framenumber = new List<FrameNumber>()
                    });
                }

                // When there are no serial lines and the remainder is not positive, one line with
                // the total count is still sent, so a zero or negative total reaches E-Bike
                // Connect too.
                if (lines.IsEmpty())
                {
                    lines.Add(new Qualara.EBikeConnectClient.Inventory.Models.PartnerProduct
                    {
                        ProductIdentifier = supplierProductNumber,
                        ProductDescription = description,
                        Quantity = stockCount,
                        StockDate = stockDate,
                        StockCondition = StockCondition.Used,
                        Framenumber = new List<FrameNumber>()
                    });
                }

                // The warning fires only for a mix of serial and non-serial units; when no unit
                // has a serial number, the single line without frame number is not logged as a
                // warning.
                if (!serialNumbersString.IsEmpty() && remainderCount > 0)
                {
                    Log.Warn($"E-Bike stock report: {label} / {supplierProductNumber} - {remainderCount} unit(s) on stock have no serial number and are reported on a line without frame number.");
                }

                Log.Info($"E-Bike stock report: {label} / {supplierProductNumber} - count {stockCount}, {lines.Count} line(s), {serialNumbersString.Count} frame number(s): {lines.SelectMany(pp => pp.Framenumber).AsJoinedString(pf => pf.Framenumber)}");
                // The same command is sent again on every attempt.
                var request = new RegisterPartnerStockCommand
                {
                    CompanyCode = companyCode,
                    CustomerNumber = customerNumber,
                    Products = lines
                };
                // Up to three attempts. Success breaks out, the two abort cases throw at once, and
                // the last failure is recorded without throwing, so the run moves on to the next
                // product.
                for (int attempt = 1; attempt <= maxAttempts; attempt++)
                {
                    try
                    {
                        // Sends without a paging model and with the configured timeout for this
                        // call.
                        var responseResult = HttpClient.SendHttpRequestAsync<RegisterPartnerStockCommand, Unit>(EBikeConnectHttpConstants.Methods.PartnerStock, request, null, timeoutMs).GetAwaiter().GetResult();
                        responseResult.EnsureSuccess();
                        reportedCount++;
                        reportedProducts.Add($"{label} (antal {stockCount})");
                        Log.Info($"E-Bike stock report: {label} reported OK (count {stockCount}, status {responseResult.StatusCode}).");
                        break;
                    }
                    catch (Exception ex) when (IsInvalidRefreshToken(ex))
                    {
                        // A rejected refresh-token stops the whole run on the attempt where it
                        // appears; later products are not tried.
                        throw AbortRun(string.Format(Resource.ErrEBikeStockRefreshTokenInvalid, label, ex.Message), ex);
                    }
                    catch (Exception ex) when (IsCustomerNotAuthorized(ex))
                    {
                        // A 'not authorized' message affects every product, so it aborts the run
                        // as well instead of retrying.
                        throw AbortRun(string.Format(Resource.ErrEBikeStockAborted, label, ex.Message, customerNumber ?? Resource.LabelEBikeNoCustomerNumber), ex);
                    }
                    catch (Exception ex) when (attempt < maxAttempts)
                    {
                        // Waits 2 seconds after the first failure and 4 after the second; the
                        // filter attempt < maxAttempts sends the third failure to the handler
                        // below.
                        var delay = TimeSpan.FromSeconds(2 * attempt);
                        Log.Warn($"E-Bike stock report: {label} failed (attempt {attempt}/{maxAttempts}), retrying in {delay.TotalSeconds:F0}s: {ex.Message}");
                        System.Threading.Thread.Sleep(delay);
                        WatchdogRunner.Heartbeat(ModelController.Model.OpId);
                    }
                    catch (Exception ex)
                    {
                        // Used-up attempts are recorded as a model error, and the run then skips
                        // SetStockDataSentAt. The loop ends because attempt now passes
                        // maxAttempts.
                        failedCount++;
                        failedProducts.Add(label);
                        var summary = string.Format(Resource.ErrEBikeStockReportFailed, label, supplierProductNumber, maxAttempts, ex.Message);
                        Log.Error(summary + Environment.NewLine + ex);
                        ModelController.Model.AddError(summary);
                    }
                }
            }
        }

        /// <summary>
        /// True when the error message reports "not authorized" - a configuration problem, so the run is aborted
        /// rather than recorded per product.
        /// </summary>
        private static bool IsCustomerNotAuthorized(Exception ex)
            => ex.Message?.IndexOf("not authorized", StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// True when E-Bike Connect answers "invalid_grant", i.e. rejects the stored refresh-token.
        /// Detected anywhere in the exception chain.
        /// </summary>
        private static bool IsInvalidRefreshToken(Exception ex)
        {
            // Walks the exception and each inner exception, matching without regard to case.
            // Example: a wrapper whose inner message contains 'INVALID_GRANT' still matches,
            // whereas IsCustomerNotAuthorized checks only the outer message.
            for (Exception? current = ex; current != null; current = current.InnerException)
            {
                if (current.Message.Contains("invalid_grant", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Logs the message and records it as a model error, then returns the exception for the
        /// caller to throw, keeping the original failure as its inner exception.
        /// </summary>
        private Exception AbortRun(string message, Exception cause)
        {
            Log.Error(message);
            ModelController.Model.AddError(message);
            return new Exception(message, cause);
        }
    }
}
