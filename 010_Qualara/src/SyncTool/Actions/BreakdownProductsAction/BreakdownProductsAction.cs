/*
 * Finds products with negative stock that carry a source identifier and a positive AnbrudAntal
 * attribute, and books one unit of the source product out and AnbrudAntal units of the product in,
 * through a stock draft. BeforeProcess must run before ProcessInternal, because it sets the draft
 * and the fallback location that every later step reads. For each eligible product, a new appendix
 * is created and a -1 entry for the source product is created and booked. The resulting stock
 * entries are then polled to read their cost, and a positive entry priced from that cost is
 * created and booked under the same appendix number.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.BreakdownProductsAction;

public class BreakdownProductsAction : BaseExecuteAction
{
    #region Fields

    private IProductApiServiceClient _productApiServiceClient;
    private IStockDraftApiServiceClient _stockDraftApiServiceClient;
    private IStockEntryApiServiceClient _stockEntryApiServiceClient;
    private IProductLocationApiServiceClient _productLocationApiServiceClient;
    private IStockAppendiciesApiServiceClient _stockAppendicesApiServiceClient;
    private IStockDraftEntryApiServiceClient _stockDraftEntryApiServiceClient;
    /// <summary>
    /// Set in BeforeProcess; it stays null when no draft matches the configured name, and
    /// BreakdownActions then throws before doing any work.
    /// </summary>
    private StockDraft _draft;
    /// <summary>
    /// Id of the organizational unit's default location, or null when there is none; a null later
    /// becomes 0 through GetValueOrDefault.
    /// </summary>
    private int? _defaultProductLocationId;
    private IStockSummaryApiServiceClient _stockSummaryApiServiceClient;
    /// <summary>
    /// Serves both as the attribute system name holding the source identifier and as the appendix
    /// source type, so the appendix lookup in BreakdownActions matches what GetNextAppendixNumber
    /// creates.
    /// </summary>
    private const string SourceType = "Anbrud";

    #endregion

    #region Public members

    public override string ActionName { get; } = "Breakdown products";

    public BreakdownProductsAction(ModelController modelController) : base(modelController)
    {
    }

    #endregion

    #region Protected members

    protected override void Initialize()
    {
        base.Initialize();
        _productApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
        _stockDraftApiServiceClient = AppContainer.Resolve<IStockDraftApiServiceClient>();
        _stockDraftEntryApiServiceClient = AppContainer.Resolve<IStockDraftEntryApiServiceClient>();
        _stockEntryApiServiceClient = AppContainer.Resolve<IStockEntryApiServiceClient>();
        _stockAppendicesApiServiceClient = AppContainer.Resolve<StockAppendiciesApiServiceClient>();
        _productLocationApiServiceClient = AppContainer.Resolve<IProductLocationApiServiceClient>();
        _stockSummaryApiServiceClient = AppContainer.Resolve<IStockSummaryApiServiceClient>();
    }
    protected override void BeforeProcess()
    {
        base.BeforeProcess();

        var drafts = _stockDraftApiServiceClient
            .GetAllStockDraftsInfo(new GetAllStockDraftsInfoRequest())
            .UnwrapValue();
        // Ordering by a bool descending puts true first, so among drafts with the configured name,
        // one in the session's organizational unit wins; otherwise the first draft in returned
        // order is used.
        _draft = drafts.Select(drafts => drafts.StockDraft)
            .Where(draft => draft.DisplayName == _modelController.Settings.GetActiveStepParameterValue(BreakdownProductsSettingNames.StockDraftSystemName))
            .OrderByDescending(draft => draft.OrganizationalUnitId == ActiveSessionInfo.OrganizationalUnitId)
            .FirstOrDefault();

        var productLocations = _productLocationApiServiceClient
            .GetProductLocationsByOrganizationalUnitIds(new GetProductLocationsByOrganizationalUnitIdsRequest
            {
                OrganizationalUnitIds = [ActiveSessionInfo.OrganizationalUnitId]
            })
            .UnwrapValue()
            .Where(location => location.IsDefault && location.OrganizationalUnitId == ActiveSessionInfo.OrganizationalUnitId);

        // SingleOrDefault throws if the unit has more than one default location.
        _defaultProductLocationId = productLocations
            .SingleOrDefault(pl => pl.IsDefault)?.Id;
    }
    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        BreakdownActions();
    }
    /// <summary>
    /// Adds the stock draft name parameter that BeforeProcess and BreakdownActions read from the
    /// active step settings.
    /// </summary>
    public override List<ParameterInfo> GetParameters()
    {
        var parameters = base.GetParameters();
        parameters.Add(new ParameterInfo
        {
            ParameterName = BreakdownProductsSettingNames.StockDraftSystemName
        });
        return parameters;
    }

    #endregion

    #region Private members

    /// <summary>
    /// Processes every product in negative stock, one full breakdown per product; any failed call
    /// or unreadable cost throws and stops the remaining products.
    /// </summary>
    private void BreakdownActions()
    {
        if (_draft == null)
            throw new Exception("Cannot find stock draft " + _modelController.Settings.GetActiveStepParameterValue(BreakdownProductsSettingNames.StockDraftSystemName));

        // ToList materializes all pages before any entries are booked, so stock changes made
        // inside the loop cannot shift the paging offsets.
        foreach (var pageEntry in EntityByPageRetriever.GetByPages(
                     pageArgs =>
                         new GetProductPageRequest
                         {
                             StockCountRange = new RangeWithComparisonKind<decimal?>(null, -0.01m).ToOptional(),
                             PropertiesToLoad = ProductProperties.AttributeValues.ToOptional(),
                             Count = pageArgs.Count,
                             Offset = pageArgs.Offset
                         },
                     r =>  _productApiServiceClient.GetProductPage(r).UnwrapValue())
                       .ToList())
        {
            var product = pageEntry.Product;

            var sourceIdentifier = GetProductAttributeValue(product, SourceType)?.StringValue;

            // A missing or non-numeric value leaves anbrudAntal at 0, which the next check skips.
            int.TryParse(GetProductAttributeValue(product, "AnbrudAntal")?.StringValue, out var anbrudAntal);

            // The stock check repeats the page filter locally; a product without the source
            // attribute or with a non-positive count is left untouched.
            if (pageEntry.StockInfo.StockCount >= 0 || anbrudAntal <= 0 || string.IsNullOrEmpty(sourceIdentifier)) continue;

            // Looks up the source product by the identifier stored on the product, reading at most
            // one entry.
            var stockOverview = _productApiServiceClient.GetProductPage(new GetProductPageRequest
            {
                Identifiers = new[] {sourceIdentifier}.ToOptionalIfAny(),
                Offset = 0,
                Count = 1,
            }).UnwrapValue();

            var productWithoutStock = stockOverview.Entries.ToList(pageEntry => pageEntry).SingleOrDefault();

            // Nothing is broken down unless the source product exists and has stock above zero.
            if (productWithoutStock == null || productWithoutStock.StockInfo.StockCount <= 0)
                continue;

            var productWithoutStockItem = productWithoutStock.Product;

            var v = _stockSummaryApiServiceClient.GetProductAvailabilityOverview(new GetProductAvailabilityOverviewRequest
            {
                ProductId = productWithoutStockItem.Id
            }).UnwrapGetResultValue();

            var availabilityOverviewItems = v.AvailabilityOverviewItems;

            // Picks the availability entry with the highest Available value; an empty list gives
            // null and falls back to the default location.
            var availabilityOverviewItem = availabilityOverviewItems
                .OrderByDescending(aoi => aoi.Available)
                .FirstOrDefault();

            var locationId = availabilityOverviewItem?.LocationId ?? _defaultProductLocationId;

            // The out GUID is what the polling loop below uses to find this appendix again.
            var appendixNo = GetNextAppendixNumber(out var appendixSourceIdentifier);

            // Count -1 takes one unit of the source product out; the same command's AppendixNo is
            // reused for the positive entry.
            var createStockDraftEntryCommand = new CreateStockDraftEntryCommand
            {
                Count = -1,
                ProductId = productWithoutStockItem.Id,
                AppendixNo = appendixNo,
                OrganizationalUnitId = _modelController.ActiveSessionInfo.OrganizationalUnitId,
                ProductLocationId = locationId.GetValueOrDefault(),
                StockDate = DateTimeOffset.Now,
                StockDraftId = _draft.Id,
            };

            _stockDraftEntryApiServiceClient.CreateStockDraftEntry(createStockDraftEntryCommand)
                .EnsureSuccess();

            // Booking must happen before polling, because the loop throws if the appendix still
            // has unbooked draft entries.
            BookAppendix(createStockDraftEntryCommand.AppendixNo);

            // Linear backoff over at most nine reads: sleeps of 1 s, 2 s … 9 s, about 45 s in
            // total. Only a failed response retries; the first successful read ends the loop.
            var sleepTimeMilliseconds = 1000;
            var attempts = 1;
            decimal? totalEntryCosts = null;
            while (attempts < 10)
            {
                Thread.Sleep(sleepTimeMilliseconds * attempts);

                var appendixPageResponse = _stockAppendicesApiServiceClient.GetStockAppendixPage(new GetStockAppendixPageRequest
                {
                    AppendixSources = new[] { new InventoryAppendixSourceModel
                    {
                        SourceIdentifier = appendixSourceIdentifier,
                        SourceType = SourceType
                    } }.ToOptionalIfAny(),
                    Offset = 0,
                    Count = 1
                });

                if (appendixPageResponse.IsFailed)
                {
                    attempts++;
                    continue;
                }

                // Single throws if the lookup returns zero or several appendices for this source
                // identifier.
                var personalAppendix = appendixPageResponse.UnwrapValue().Entries.Single();

                if(personalAppendix.StockDraftEntries.Any())
                {
                    throw new Exception("Draft entries for appendix should have been booked.");
                }

                var entryLists = _stockEntryApiServiceClient
                    .GetStockEntriesForAppendixes(new GetStockEntriesForAppendixesRequest
                    {
                        AppendixIds = [personalAppendix.Id]
                    })
                    .UnwrapValues<int, IList<StockEntry>>();
                var entries = entryLists.SelectMany(x => x);
                // For one entry with Count -1 and CostPrice 30, the total is -30.
                totalEntryCosts = entries.Sum(ent => ent.Count * ent.CostPrice);
                break;
            }

            // Null here means all nine reads failed.
            if (totalEntryCosts == null)
                throw new Exception("Cannot read stock entries for appendix " + appendixNo);

            // The cost is negated and spread over AnbrudAntal units: a total of -10 with
            // AnbrudAntal 3 gives 3.333…, which is rounded to 3.33; a total of -30 with
            // AnbrudAntal 4 gives 7.50.
            _stockDraftEntryApiServiceClient.CreateStockDraftEntry(new CreateStockDraftEntryCommand
            {
                Count = anbrudAntal,
                CostPrice = Math.Round(totalEntryCosts.GetValueOrDefault() * -1m / anbrudAntal, 2, MidpointRounding.AwayFromZero).ToOptional(),
                ProductId = product.Id,
                AppendixNo = createStockDraftEntryCommand.AppendixNo,
                OrganizationalUnitId = _modelController.ActiveSessionInfo.OrganizationalUnitId,
                ProductLocationId = locationId.GetValueOrDefault(),
                StockDate = DateTimeOffset.Now,
                StockDraftId = _draft.Id,
            }).EnsureSuccess();

            // Books the positive entry just created; the -1 entry was already booked.
            BookAppendix(createStockDraftEntryCommand.AppendixNo);
        }
    }

    /// <summary>
    /// Books every draft entry on the given appendix number in the current draft and returns the
    /// pending requisition id if present, else the requisition id; BreakdownActions ignores the
    /// result.
    /// </summary>
    private int? BookAppendix(int appendixNo)
    {
        AppendixOrFilter appendixOrFilter = new()
        {
            AppendixNumbers =
                Optional.ToOptional(
                    new AppendixNumbersCriteria
                    {
                        AppendixNumbers = [appendixNo],
                    }),
        };

        BookStockDraftEntriesResult stockDraftEntryResult = _stockDraftApiServiceClient.BookStockDraftEntries(
            new() { StockDraftId = _draft.Id,  Criteria = appendixOrFilter }).UnwrapValue();
        return stockDraftEntryResult.PendingRequisitionId ?? stockDraftEntryResult.RequisitionId;
    }

    private static ProductAttributeValue GetProductAttributeValue(Product product, string attributeName)
    {
        // Returns null when the product has no attribute with that system name, and throws if it
        // has several.
        return product.AttributeValues.SingleOrDefault(pav => pav.ProductAttribute.SystemName == attributeName);
    }

    /// <summary>
    /// Creates a new appendix on the current draft, using a fresh GUID as its source identifier. It
    /// returns the appendix number and passes the GUID out, so the appendix can be looked up by
    /// source later.
    /// </summary>
    private int GetNextAppendixNumber(out string sourceIdentifier)
    {
        sourceIdentifier = Guid.NewGuid().ToString();

        var stockAppendix = new StockAppendixSourceInfo
        {
            SourceType = SourceType,
            SourceIdentifier = Optional.ToOptional(sourceIdentifier)
        };

        var createStockAppendixResult = _stockAppendicesApiServiceClient.CreateStockAppendix(new CreateStockAppendixCommand
        {
            StockDraftId = _draft.Id,
            StockAppendixSource = stockAppendix.ToOptional()
        });

        if (createStockAppendixResult.IsFailed)
        {
            throw new Exception("Cannot create stock appendix");
        }

        return createStockAppendixResult.UnwrapValue().AppendixNo;
    }

    public override string GetLocalizedActionName()
    {
        return Properties.Resource.ActionBreakdownProducts;
    }

    #endregion
}
