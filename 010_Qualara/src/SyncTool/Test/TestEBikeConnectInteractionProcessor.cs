/*
 * Exercises the EBikeConnect HTTP client against fixed test data by running five calls in a fixed
 * order. The calls are two product overview reads, one availability read, a sell-out registration
 * and a partner stock registration. Each step builds a request carrying the shared company code
 * and customer number, sends it through the injected client, and logs a short summary of the
 * response. The read steps share one hard-coded list of product references. The write steps stamp
 * their records with today's date from the time service.
 */
using Qualara.Core.Config;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.DateAndTime;
using Qualara.EBikeConnectClient.Http;
using Qualara.EBikeConnectClient.Http.Models;
using Qualara.EBikeConnectClient.Inventory.Api;
using Qualara.EBikeConnectClient.Inventory.Models;
using Qualara.EBikeConnectClient.Shared.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Qualara.SyncTool.Test
{
    /// <summary>
    /// Holds no state between calls beyond the injected client, time service and log, so RunAsync
    /// can be invoked repeatedly with each run sending fresh requests.
    /// </summary>
    public class TestEBikeConnectInteractionProcessor
    {
        #region Fields

        /// <summary>
        /// Sent as the company code on every request this class builds, together with
        /// CustomerNumber below.
        /// </summary>
        public const string CompanyCode = "0050";
        public const string CustomerNumber = "515913";

        /// <summary>
        /// Every request in this class goes out through this client, using a method constant from
        /// EBikeConnectHttpConstants.Methods.
        /// </summary>
        private readonly EBikeConnectHttpClient _httpClient;
        private readonly ITimeService _timeService;
        private readonly ILog<TestEBikeConnectInteractionProcessor> _log;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the three dependencies as given, without checking them for null.
        /// </summary>
        public TestEBikeConnectInteractionProcessor(EBikeConnectHttpClient httpClient, ITimeService timeService, ILog<TestEBikeConnectInteractionProcessor> log)
        {
            _httpClient = httpClient;
            _timeService = timeService;
            _log = log;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each step is awaited before the next starts, so requests never overlap. An exception
        /// thrown by any step propagates out of RunAsync and the remaining steps do not run.
        /// </summary>
        public async Task RunAsync()
        {
            await GetProductOverviewsAsync();
            await GetProductsByPagesAsync();
            await GetProductsAvailabilityAsync();
            await RegisterSellOutAsync();
            await RegisterPartnerStockAsync();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Asks for the overviews of the five test products (parts included) in one request built
        /// with a first-page paging model. It then logs how many came back and their product
        /// numbers joined by ", ", for example "210108500, 210007600".
        /// </summary>
        private async Task GetProductOverviewsAsync()
        {
            var productReferences = GetTestProductReferences();
            _log.Info($"Get {productReferences.Count} product overviews by numbers");
            var req = new GetProductsRequest
            {
                CompanyCode = CompanyCode,
                CustomerNumber = CustomerNumber,
                IncludeParts = true,
                Products = productReferences
            };
            var response = await _httpClient.SendHttpRequestAsync<GetProductsRequest, ProductPageResult>(EBikeConnectHttpConstants.Methods.ProductOverview, req, EBikeConnectPagingModel.CreateForFirstPage()).UnwrapValueAsync();
            var products = response.Products;
            // Reads Generic.ProductNumber of every returned product, so each product is expected
            // to carry a Generic block.
            var productNumbers = string.Join(", ", products.Select(it => it.Generic.ProductNumber));
            _log.Info($"{products.Count} fetched. Numbers: {productNumbers}");
        }

        /// <summary>
        /// Fetches overviews without a product filter, leaving the number of requests to
        /// GetByPagesAsync with a limit of maxPages. Only the first and last product numbers are
        /// logged rather than the full list.
        /// </summary>
        private async Task GetProductsByPagesAsync()
        {
            var maxPages = 5;
            var pageSize = 100;
            _log.Info($"Get product overviews by pages, page size = {pageSize}, max pages = {maxPages}");
            var req = new GetProductsRequest
            {
                CompanyCode = CompanyCode,
                CustomerNumber = CustomerNumber,
                IncludeParts = true
            };
            var products = await _httpClient.GetByPagesAsync<GetProductsRequest, ProductPageResult, Product>(EBikeConnectHttpConstants.Methods.ProductOverview, req, maxPages);
            // First and Last throw InvalidOperationException when the fetched list is empty, which
            // ends RunAsync before the availability step.
            var firstNumber = products.First().Generic.ProductNumber;
            var lastNumber = products.Last().Generic.ProductNumber;
            _log.Info($"{products.Count} fetched. First number: {firstNumber}, last number: {lastNumber}");
        }

        /// <summary>
        /// Asks for availability records of the same five test products and logs the record count
        /// plus the product numbers they cover.
        /// </summary>
        private async Task GetProductsAvailabilityAsync()
        {
            var productReferences = GetTestProductReferences();
            _log.Info($"Get availability records for {productReferences.Count} product overviews by numbers");
            var req = new GetProductsAvailabilityRequest
            {
                CompanyCode = CompanyCode,
                CustomerNumber = CustomerNumber,
                Products = productReferences
            };
            req.Products = productReferences;
            var response = await _httpClient.SendHttpRequestAsync<GetProductsAvailabilityRequest, ProductAvailabilityResult>(EBikeConnectHttpConstants.Methods.ProductAvailability, req, EBikeConnectPagingModel.CreateForFirstPage()).UnwrapValueAsync();
            var availabilities = response.StockInfos;
            // Distinct collapses repeated numbers, so three records for 210108500 and one for
            // 210007600 log as "210108500, 210007600" while the count still says 4.
            var productNumbers = string.Join(", ", availabilities.Select(it => it.ProductNumber).Distinct());
            _log.Info($"{availabilities.Count} availability records fetched. Product numbers: {productNumbers}");
        }

        /// <summary>
        /// Writes the shared company code and customer number onto any request deriving from
        /// EBikeConnectRequestBase. It overwrites whatever those two properties held before.
        /// </summary>
        private void InitBaseRequestProperties(EBikeConnectRequestBase request)
        {
            request.CompanyCode = CompanyCode;
            request.CustomerNumber = CustomerNumber;
        }

        /// <summary>
        /// Registers one sell-out order dated today with two positions. Each position has quantity
        /// 1, a product number and a single frame number. The call is considered done once
        /// EnsureSuccessAsync completes, after which "Success!" is logged.
        /// </summary>
        private async Task RegisterSellOutAsync()
        {
            _log.Info($"Register test sell out");
            var req = new RegisterSellOutCommand
            {
                CompanyCode = CompanyCode,
                CustomerNumber = CustomerNumber,
                Orders =
                [
                    new Order
                    {
                        OrderCustomerReference = "",
                        OrderDate = _timeService.GetNow().Date,
                        Positions =
                        [
                            new Position
                                {
                                    OrderLineCustomerReference = "1",
                                    ProductQualifier = "product_number",
                                    ProductIdentifier = "G1800",
                                    ProductDescription = "Test",
                                    Quantity = 1,
                                    Framenumber =
                                    [
                                        new()
                                        {
                                            Framenumber = "654321"
                                        }
                                    ]
                                },
                            new Position
                                {
                                    OrderLineCustomerReference = "1",
                                    ProductQualifier = "product_number",
                                    ProductIdentifier = "G1796",
                                    ProductDescription = "Test 2",
                                    Quantity = 1,
                                    Framenumber =
                                    [
                                        new()
                                        {
                                            Framenumber = "123456"
                                        }
                                    ]
                                }
                        ]
                    }
                ]
            };
            // Sets the same company code and customer number that the object initializer already
            // assigned above.
            InitBaseRequestProperties(req);
            await _httpClient.SendHttpRequestAsync<RegisterSellOutCommand, Unit>(EBikeConnectHttpConstants.Methods.SellOut, req).EnsureSuccessAsync();
            _log.Info($"Success!");
        }

        /// <summary>
        /// Registers one partner stock line of ten units for a single product at one shipment
        /// address. The line is dated today with the time of day dropped, carries
        /// StockCondition.New, and includes one frame number.
        /// </summary>
        private async Task RegisterPartnerStockAsync()
        {
            var quantity = 10;
            _log.Info($"Register partner stock");
            var req = new RegisterPartnerStockCommand
            {
                CompanyCode = CompanyCode,
                CustomerNumber = CustomerNumber,
                Products =
                [
                    new PartnerProduct
                    {
                        // Each qualifier string is paired with the identifier that follows it,
                        // here for the shipment address and for the product.
                        ShipmentAddressQualifier = "shipment_address_number",
                        ShipmentAddressIdentifier = "504316",
                        ProductQualifier = "product_number",
                        ProductIdentifier = "G2511",
                        ProductDescription = "This is my own name for ORANGE  LTD      L53 388 H7 HMB (M)",
                        Quantity = quantity,
                        StockDate = _timeService.GetNow().Date,
                        StockCondition = StockCondition.New,
                        Framenumber =
                        [
                            new()
                            {
                                Framenumber = "61412042"
                            }
                        ]
                    }
                ]
            };
            InitBaseRequestProperties(req);
            await _httpClient.SendHttpRequestAsync<RegisterPartnerStockCommand, Unit>(EBikeConnectHttpConstants.Methods.PartnerStock, req).EnsureSuccessAsync();
            _log.Info($"Success!");
        }

        /// <summary>
        /// Builds the five fixed product references used by the overview and availability steps,
        /// returning a new list on every call.
        /// </summary>
        private IList<ProductReference> GetTestProductReferences()
        {
            var capacity = 5;
            var list = new List<ProductReference>(capacity);
            // SetCount must come first: AsSpan only covers Count elements, so writing to span[0]
            // on an empty list would throw IndexOutOfRangeException.
            System.Runtime.InteropServices.CollectionsMarshal.SetCount(list, capacity);
            var span = System.Runtime.InteropServices.CollectionsMarshal.AsSpan(list);
            // The span views the list's own backing array, so these writes fill the returned list
            // directly. The list must not grow while the span is in use.
            span[0] = ProductReference.Create("210108500");
            span[1] = ProductReference.Create("210007600");
            span[2] = ProductReference.Create("210007900");
            span[3] = ProductReference.Create("210008200");
            span[4] = ProductReference.Create("210008300");
            return list;
        }

        #endregion
    }
}
