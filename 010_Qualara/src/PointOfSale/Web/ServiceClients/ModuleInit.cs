/*
 * Binds the point-of-sale web service client classes into the app container when the module
 * registers its components. RegisterComponents makes 180 Register calls for 45 client classes.
 * Each class is bound four times: under its async client interface, its sync client interface, and
 * an IWebClient wrapper of each. The class keeps no state, so the only thing the calls share is
 * the registry they all write into.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.App.Models;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Declared without an access modifier, so it is internal to its assembly. It implements
/// IModuleRegistrar and has no fields or constructor logic.
/// </summary>
class ModuleInit : IModuleRegistrar
{
    /// <summary>
    /// Takes the container registry and only adds bindings to it. It returns nothing and reads
    /// nothing back, so it cannot tell whether a type was already bound elsewhere. No service type
    /// appears twice in this list, so the order of the lines does not choose between competing
    /// bindings here. A new client needs all four of its lines added together; otherwise some of
    /// its interfaces resolve and others do not.
    /// </summary>
    public void RegisterComponents(IQualaraAppContainerRegistry registry)
    {
        // Every group follows this pattern: IWebClient of the async interface, the async
        // interface, IWebClient of the sync interface, then the sync interface. All four map to
        // one implementation class, here PointOfSaleActorsApiServiceClient.
        registry.Register<IWebClient<IPointOfSaleActorsApiServiceAsyncClient>, PointOfSaleActorsApiServiceClient>();
        registry.Register<IPointOfSaleActorsApiServiceAsyncClient, PointOfSaleActorsApiServiceClient>();
        registry.Register<IWebClient<IPointOfSaleActorsApiServiceClient>, PointOfSaleActorsApiServiceClient>();
        registry.Register<IPointOfSaleActorsApiServiceClient, PointOfSaleActorsApiServiceClient>();
        // AgentInstanceApiServiceClient gets the same four bindings. Its async and sync interfaces
        // both map to this one class type.
        registry.Register<IWebClient<IAgentInstanceApiServiceAsyncClient>, AgentInstanceApiServiceClient>();
        registry.Register<IAgentInstanceApiServiceAsyncClient, AgentInstanceApiServiceClient>();
        registry.Register<IWebClient<IAgentInstanceApiServiceClient>, AgentInstanceApiServiceClient>();
        registry.Register<IAgentInstanceApiServiceClient, AgentInstanceApiServiceClient>();
        // Four bindings for AgentProfileApiServiceClient. The IWebClient keys differ from the
        // plain interface keys by the wrapper, so each counts as a separate binding.
        registry.Register<IWebClient<IAgentProfileApiServiceAsyncClient>, AgentProfileApiServiceClient>();
        registry.Register<IAgentProfileApiServiceAsyncClient, AgentProfileApiServiceClient>();
        registry.Register<IWebClient<IAgentProfileApiServiceClient>, AgentProfileApiServiceClient>();
        registry.Register<IAgentProfileApiServiceClient, AgentProfileApiServiceClient>();
        // BalanceReportLayoutsApiServiceClient is bound under the same four keys, in the same
        // order as every other group.
        registry.Register<IWebClient<IBalanceReportLayoutsApiServiceAsyncClient>, BalanceReportLayoutsApiServiceClient>();
        registry.Register<IBalanceReportLayoutsApiServiceAsyncClient, BalanceReportLayoutsApiServiceClient>();
        registry.Register<IWebClient<IBalanceReportLayoutsApiServiceClient>, BalanceReportLayoutsApiServiceClient>();
        registry.Register<IBalanceReportLayoutsApiServiceClient, BalanceReportLayoutsApiServiceClient>();
        // PointOfSaleBatchApiServiceClient. Leaving out any one of these lines would leave that
        // single key unbound, while the other three still map.
        registry.Register<IWebClient<IPointOfSaleBatchApiServiceAsyncClient>, PointOfSaleBatchApiServiceClient>();
        registry.Register<IPointOfSaleBatchApiServiceAsyncClient, PointOfSaleBatchApiServiceClient>();
        registry.Register<IWebClient<IPointOfSaleBatchApiServiceClient>, PointOfSaleBatchApiServiceClient>();
        registry.Register<IPointOfSaleBatchApiServiceClient, PointOfSaleBatchApiServiceClient>();
        // CardReaderApiServiceClient, with four bindings. One implementation type serves both its
        // async and its sync contracts.
        registry.Register<IWebClient<ICardReaderApiServiceAsyncClient>, CardReaderApiServiceClient>();
        registry.Register<ICardReaderApiServiceAsyncClient, CardReaderApiServiceClient>();
        registry.Register<IWebClient<ICardReaderApiServiceClient>, CardReaderApiServiceClient>();
        registry.Register<ICardReaderApiServiceClient, CardReaderApiServiceClient>();
        // CashRegisterCertificateApiServiceClient follows the same order: async before sync, and
        // wrapper before plain interface.
        registry.Register<IWebClient<ICashRegisterCertificateApiServiceAsyncClient>, CashRegisterCertificateApiServiceClient>();
        registry.Register<ICashRegisterCertificateApiServiceAsyncClient, CashRegisterCertificateApiServiceClient>();
        registry.Register<IWebClient<ICashRegisterCertificateApiServiceClient>, CashRegisterCertificateApiServiceClient>();
        registry.Register<ICashRegisterCertificateApiServiceClient, CashRegisterCertificateApiServiceClient>();
        // CashRegisterReportApiServiceClient. Its keys do not overlap with the neighboring
        // CashRegister groups, because each interface name is a distinct type.
        registry.Register<IWebClient<ICashRegisterReportApiServiceAsyncClient>, CashRegisterReportApiServiceClient>();
        registry.Register<ICashRegisterReportApiServiceAsyncClient, CashRegisterReportApiServiceClient>();
        registry.Register<IWebClient<ICashRegisterReportApiServiceClient>, CashRegisterReportApiServiceClient>();
        registry.Register<ICashRegisterReportApiServiceClient, CashRegisterReportApiServiceClient>();
        // CashRegisterApiServiceClient. Its interfaces are separate types from those of the
        // report, certificate and transaction clients, so the bindings do not replace one another.
        registry.Register<IWebClient<ICashRegisterApiServiceAsyncClient>, CashRegisterApiServiceClient>();
        registry.Register<ICashRegisterApiServiceAsyncClient, CashRegisterApiServiceClient>();
        registry.Register<IWebClient<ICashRegisterApiServiceClient>, CashRegisterApiServiceClient>();
        registry.Register<ICashRegisterApiServiceClient, CashRegisterApiServiceClient>();
        // CashRegisterTransactionApiServiceClient, bound under its own four keys in the usual
        // order.
        registry.Register<IWebClient<ICashRegisterTransactionApiServiceAsyncClient>, CashRegisterTransactionApiServiceClient>();
        registry.Register<ICashRegisterTransactionApiServiceAsyncClient, CashRegisterTransactionApiServiceClient>();
        registry.Register<IWebClient<ICashRegisterTransactionApiServiceClient>, CashRegisterTransactionApiServiceClient>();
        registry.Register<ICashRegisterTransactionApiServiceClient, CashRegisterTransactionApiServiceClient>();
        // PosDataExistenceApiServiceClient, with the same four-key group: two wrapped and two
        // plain interfaces.
        registry.Register<IWebClient<IPosDataExistenceApiServiceAsyncClient>, PosDataExistenceApiServiceClient>();
        registry.Register<IPosDataExistenceApiServiceAsyncClient, PosDataExistenceApiServiceClient>();
        registry.Register<IWebClient<IPosDataExistenceApiServiceClient>, PosDataExistenceApiServiceClient>();
        registry.Register<IPosDataExistenceApiServiceClient, PosDataExistenceApiServiceClient>();
        // DataHealthCheckApiServiceClient, with four bindings in the async-then-sync order used
        // throughout.
        registry.Register<IWebClient<IDataHealthCheckApiServiceAsyncClient>, DataHealthCheckApiServiceClient>();
        registry.Register<IDataHealthCheckApiServiceAsyncClient, DataHealthCheckApiServiceClient>();
        registry.Register<IWebClient<IDataHealthCheckApiServiceClient>, DataHealthCheckApiServiceClient>();
        registry.Register<IDataHealthCheckApiServiceClient, DataHealthCheckApiServiceClient>();
        // PosAccountingDraftUsageApiServiceClient, with four bindings that all map to this one
        // class.
        registry.Register<IWebClient<IPosAccountingDraftUsageApiServiceAsyncClient>, PosAccountingDraftUsageApiServiceClient>();
        registry.Register<IPosAccountingDraftUsageApiServiceAsyncClient, PosAccountingDraftUsageApiServiceClient>();
        registry.Register<IWebClient<IPosAccountingDraftUsageApiServiceClient>, PosAccountingDraftUsageApiServiceClient>();
        registry.Register<IPosAccountingDraftUsageApiServiceClient, PosAccountingDraftUsageApiServiceClient>();
        // ExchangeLabelApiServiceClient. As in every group, the implementation type is named in
        // all four lines, so renaming it means changing four places.
        registry.Register<IWebClient<IExchangeLabelApiServiceAsyncClient>, ExchangeLabelApiServiceClient>();
        registry.Register<IExchangeLabelApiServiceAsyncClient, ExchangeLabelApiServiceClient>();
        registry.Register<IWebClient<IExchangeLabelApiServiceClient>, ExchangeLabelApiServiceClient>();
        registry.Register<IExchangeLabelApiServiceClient, ExchangeLabelApiServiceClient>();
        // PointOfSaleFacadeApiServiceClient, bound under the same four keys as its neighbors.
        registry.Register<IWebClient<IPointOfSaleFacadeApiServiceAsyncClient>, PointOfSaleFacadeApiServiceClient>();
        registry.Register<IPointOfSaleFacadeApiServiceAsyncClient, PointOfSaleFacadeApiServiceClient>();
        registry.Register<IWebClient<IPointOfSaleFacadeApiServiceClient>, PointOfSaleFacadeApiServiceClient>();
        registry.Register<IPointOfSaleFacadeApiServiceClient, PointOfSaleFacadeApiServiceClient>();
        // PosInvoiceApiServiceClient, with four bindings: wrapper and plain, for both async and
        // sync.
        registry.Register<IWebClient<IPosInvoiceApiServiceAsyncClient>, PosInvoiceApiServiceClient>();
        registry.Register<IPosInvoiceApiServiceAsyncClient, PosInvoiceApiServiceClient>();
        registry.Register<IWebClient<IPosInvoiceApiServiceClient>, PosInvoiceApiServiceClient>();
        registry.Register<IPosInvoiceApiServiceClient, PosInvoiceApiServiceClient>();
        // PosProductApiServiceClient, with four bindings, each naming the same implementation
        // class.
        registry.Register<IWebClient<IPosProductApiServiceAsyncClient>, PosProductApiServiceClient>();
        registry.Register<IPosProductApiServiceAsyncClient, PosProductApiServiceClient>();
        registry.Register<IWebClient<IPosProductApiServiceClient>, PosProductApiServiceClient>();
        registry.Register<IPosProductApiServiceClient, PosProductApiServiceClient>();
        // RecalculateStockConsumptionApiServiceClient, with four bindings and the async keys
        // first.
        registry.Register<IWebClient<IRecalculateStockConsumptionApiServiceAsyncClient>, RecalculateStockConsumptionApiServiceClient>();
        registry.Register<IRecalculateStockConsumptionApiServiceAsyncClient, RecalculateStockConsumptionApiServiceClient>();
        registry.Register<IWebClient<IRecalculateStockConsumptionApiServiceClient>, RecalculateStockConsumptionApiServiceClient>();
        registry.Register<IRecalculateStockConsumptionApiServiceClient, RecalculateStockConsumptionApiServiceClient>();
        // AgentAppConnectionApiServiceClient. This group and the next two bind the
        // AgentAppConnection, AgentClientConnection and AgentEmulation clients, each under its own
        // interfaces.
        registry.Register<IWebClient<IAgentAppConnectionApiServiceAsyncClient>, AgentAppConnectionApiServiceClient>();
        registry.Register<IAgentAppConnectionApiServiceAsyncClient, AgentAppConnectionApiServiceClient>();
        registry.Register<IWebClient<IAgentAppConnectionApiServiceClient>, AgentAppConnectionApiServiceClient>();
        registry.Register<IAgentAppConnectionApiServiceClient, AgentAppConnectionApiServiceClient>();
        // AgentClientConnectionApiServiceClient, with four bindings kept separate from the
        // AgentAppConnection keys above.
        registry.Register<IWebClient<IAgentClientConnectionApiServiceAsyncClient>, AgentClientConnectionApiServiceClient>();
        registry.Register<IAgentClientConnectionApiServiceAsyncClient, AgentClientConnectionApiServiceClient>();
        registry.Register<IWebClient<IAgentClientConnectionApiServiceClient>, AgentClientConnectionApiServiceClient>();
        registry.Register<IAgentClientConnectionApiServiceClient, AgentClientConnectionApiServiceClient>();
        // AgentEmulationApiServiceClient, with four bindings that end the run of agent-related
        // groups.
        registry.Register<IWebClient<IAgentEmulationApiServiceAsyncClient>, AgentEmulationApiServiceClient>();
        registry.Register<IAgentEmulationApiServiceAsyncClient, AgentEmulationApiServiceClient>();
        registry.Register<IWebClient<IAgentEmulationApiServiceClient>, AgentEmulationApiServiceClient>();
        registry.Register<IAgentEmulationApiServiceClient, AgentEmulationApiServiceClient>();
        // First of three consecutive integration-client groups. Each is bound under its own async,
        // sync and IWebClient keys.
        registry.Register<IWebClient<IMobilePayIntegrationApiServiceAsyncClient>, MobilePayIntegrationApiServiceClient>();
        registry.Register<IMobilePayIntegrationApiServiceAsyncClient, MobilePayIntegrationApiServiceClient>();
        registry.Register<IWebClient<IMobilePayIntegrationApiServiceClient>, MobilePayIntegrationApiServiceClient>();
        registry.Register<IMobilePayIntegrationApiServiceClient, MobilePayIntegrationApiServiceClient>();
        // Second group of that run, following the same four-key pattern with its own interface
        // types.
        registry.Register<IWebClient<IMobilePayPosApiServiceAsyncClient>, MobilePayPosApiServiceClient>();
        registry.Register<IMobilePayPosApiServiceAsyncClient, MobilePayPosApiServiceClient>();
        registry.Register<IWebClient<IMobilePayPosApiServiceClient>, MobilePayPosApiServiceClient>();
        registry.Register<IMobilePayPosApiServiceClient, MobilePayPosApiServiceClient>();
        // Third group of that run. Its keys do not clash with the two groups before it, because
        // each interface is a distinct type.
        registry.Register<IWebClient<IMobilePayStoreApiServiceAsyncClient>, MobilePayStoreApiServiceClient>();
        registry.Register<IMobilePayStoreApiServiceAsyncClient, MobilePayStoreApiServiceClient>();
        registry.Register<IWebClient<IMobilePayStoreApiServiceClient>, MobilePayStoreApiServiceClient>();
        registry.Register<IMobilePayStoreApiServiceClient, MobilePayStoreApiServiceClient>();
        // PointOfSaleNumberSeriesApiServiceClient, with four bindings in the standard order.
        registry.Register<IWebClient<IPointOfSaleNumberSeriesApiServiceAsyncClient>, PointOfSaleNumberSeriesApiServiceClient>();
        registry.Register<IPointOfSaleNumberSeriesApiServiceAsyncClient, PointOfSaleNumberSeriesApiServiceClient>();
        registry.Register<IWebClient<IPointOfSaleNumberSeriesApiServiceClient>, PointOfSaleNumberSeriesApiServiceClient>();
        registry.Register<IPointOfSaleNumberSeriesApiServiceClient, PointOfSaleNumberSeriesApiServiceClient>();
        // OfflineAppApiServiceClient, with four bindings: wrapper and plain, for both async and
        // sync.
        registry.Register<IWebClient<IOfflineAppApiServiceAsyncClient>, OfflineAppApiServiceClient>();
        registry.Register<IOfflineAppApiServiceAsyncClient, OfflineAppApiServiceClient>();
        registry.Register<IWebClient<IOfflineAppApiServiceClient>, OfflineAppApiServiceClient>();
        registry.Register<IOfflineAppApiServiceClient, OfflineAppApiServiceClient>();
        // OutgoingExpenseAttachmentApiServiceClient. It is bound separately from
        // OutgoingExpenseApiServiceClient below, and the two groups share no key.
        registry.Register<IWebClient<IOutgoingExpenseAttachmentApiServiceAsyncClient>, OutgoingExpenseAttachmentApiServiceClient>();
        registry.Register<IOutgoingExpenseAttachmentApiServiceAsyncClient, OutgoingExpenseAttachmentApiServiceClient>();
        registry.Register<IWebClient<IOutgoingExpenseAttachmentApiServiceClient>, OutgoingExpenseAttachmentApiServiceClient>();
        registry.Register<IOutgoingExpenseAttachmentApiServiceClient, OutgoingExpenseAttachmentApiServiceClient>();
        // OutgoingExpenseApiServiceClient, with four bindings of its own.
        registry.Register<IWebClient<IOutgoingExpenseApiServiceAsyncClient>, OutgoingExpenseApiServiceClient>();
        registry.Register<IOutgoingExpenseApiServiceAsyncClient, OutgoingExpenseApiServiceClient>();
        registry.Register<IWebClient<IOutgoingExpenseApiServiceClient>, OutgoingExpenseApiServiceClient>();
        registry.Register<IOutgoingExpenseApiServiceClient, OutgoingExpenseApiServiceClient>();
        // PointOfSalePreferencesApiServiceClient, with four bindings that all map to this class.
        registry.Register<IWebClient<IPointOfSalePreferencesApiServiceAsyncClient>, PointOfSalePreferencesApiServiceClient>();
        registry.Register<IPointOfSalePreferencesApiServiceAsyncClient, PointOfSalePreferencesApiServiceClient>();
        registry.Register<IWebClient<IPointOfSalePreferencesApiServiceClient>, PointOfSalePreferencesApiServiceClient>();
        registry.Register<IPointOfSalePreferencesApiServiceClient, PointOfSalePreferencesApiServiceClient>();
        // ProductDashboardTabApiServiceClient, bound under the same four keys as the other groups.
        registry.Register<IWebClient<IProductDashboardTabApiServiceAsyncClient>, ProductDashboardTabApiServiceClient>();
        registry.Register<IProductDashboardTabApiServiceAsyncClient, ProductDashboardTabApiServiceClient>();
        registry.Register<IWebClient<IProductDashboardTabApiServiceClient>, ProductDashboardTabApiServiceClient>();
        registry.Register<IProductDashboardTabApiServiceClient, ProductDashboardTabApiServiceClient>();
        // RevenueBudgetApiServiceClient, with four bindings in the usual async-then-sync order.
        registry.Register<IWebClient<IRevenueBudgetApiServiceAsyncClient>, RevenueBudgetApiServiceClient>();
        registry.Register<IRevenueBudgetApiServiceAsyncClient, RevenueBudgetApiServiceClient>();
        registry.Register<IWebClient<IRevenueBudgetApiServiceClient>, RevenueBudgetApiServiceClient>();
        registry.Register<IRevenueBudgetApiServiceClient, RevenueBudgetApiServiceClient>();
        // SaleRefundAgentApiServiceClient. It is distinct from SaleRefundApiServiceClient in the
        // next group, and its interfaces are different types.
        registry.Register<IWebClient<ISaleRefundAgentApiServiceAsyncClient>, SaleRefundAgentApiServiceClient>();
        registry.Register<ISaleRefundAgentApiServiceAsyncClient, SaleRefundAgentApiServiceClient>();
        registry.Register<IWebClient<ISaleRefundAgentApiServiceClient>, SaleRefundAgentApiServiceClient>();
        registry.Register<ISaleRefundAgentApiServiceClient, SaleRefundAgentApiServiceClient>();
        // SaleRefundApiServiceClient, with four bindings of its own.
        registry.Register<IWebClient<ISaleRefundApiServiceAsyncClient>, SaleRefundApiServiceClient>();
        registry.Register<ISaleRefundApiServiceAsyncClient, SaleRefundApiServiceClient>();
        registry.Register<IWebClient<ISaleRefundApiServiceClient>, SaleRefundApiServiceClient>();
        registry.Register<ISaleRefundApiServiceClient, SaleRefundApiServiceClient>();
        // SaleReservationApiServiceClient, with four bindings: wrapper and plain, for both
        // contracts.
        registry.Register<IWebClient<ISaleReservationApiServiceAsyncClient>, SaleReservationApiServiceClient>();
        registry.Register<ISaleReservationApiServiceAsyncClient, SaleReservationApiServiceClient>();
        registry.Register<IWebClient<ISaleReservationApiServiceClient>, SaleReservationApiServiceClient>();
        registry.Register<ISaleReservationApiServiceClient, SaleReservationApiServiceClient>();
        // SaleApiServiceClient, with four bindings. Its interface names are shorter than the other
        // Sale groups' but still distinct types.
        registry.Register<IWebClient<ISaleApiServiceAsyncClient>, SaleApiServiceClient>();
        registry.Register<ISaleApiServiceAsyncClient, SaleApiServiceClient>();
        registry.Register<IWebClient<ISaleApiServiceClient>, SaleApiServiceClient>();
        registry.Register<ISaleApiServiceClient, SaleApiServiceClient>();
        // GiftCardsApiServiceClient, with four bindings that all name this class.
        registry.Register<IWebClient<IGiftCardsApiServiceAsyncClient>, GiftCardsApiServiceClient>();
        registry.Register<IGiftCardsApiServiceAsyncClient, GiftCardsApiServiceClient>();
        registry.Register<IWebClient<IGiftCardsApiServiceClient>, GiftCardsApiServiceClient>();
        registry.Register<IGiftCardsApiServiceClient, GiftCardsApiServiceClient>();
        // SaleLoyaltyPointsApiServiceClient, bound under the same four keys.
        registry.Register<IWebClient<ISaleLoyaltyPointsApiServiceAsyncClient>, SaleLoyaltyPointsApiServiceClient>();
        registry.Register<ISaleLoyaltyPointsApiServiceAsyncClient, SaleLoyaltyPointsApiServiceClient>();
        registry.Register<IWebClient<ISaleLoyaltyPointsApiServiceClient>, SaleLoyaltyPointsApiServiceClient>();
        registry.Register<ISaleLoyaltyPointsApiServiceClient, SaleLoyaltyPointsApiServiceClient>();
        // SaleReceiptApiServiceClient, with four bindings in the standard order.
        registry.Register<IWebClient<ISaleReceiptApiServiceAsyncClient>, SaleReceiptApiServiceClient>();
        registry.Register<ISaleReceiptApiServiceAsyncClient, SaleReceiptApiServiceClient>();
        registry.Register<IWebClient<ISaleReceiptApiServiceClient>, SaleReceiptApiServiceClient>();
        registry.Register<ISaleReceiptApiServiceClient, SaleReceiptApiServiceClient>();
        // RefundCouponsApiServiceClient, with four bindings: async keys first, then sync.
        registry.Register<IWebClient<IRefundCouponsApiServiceAsyncClient>, RefundCouponsApiServiceClient>();
        registry.Register<IRefundCouponsApiServiceAsyncClient, RefundCouponsApiServiceClient>();
        registry.Register<IWebClient<IRefundCouponsApiServiceClient>, RefundCouponsApiServiceClient>();
        registry.Register<IRefundCouponsApiServiceClient, RefundCouponsApiServiceClient>();
        // SaleScreenButtonLayoutApiServiceClient, bound under its four keys. It is separate from
        // the toolbar layout client in the next group.
        registry.Register<IWebClient<ISaleScreenButtonLayoutApiServiceAsyncClient>, SaleScreenButtonLayoutApiServiceClient>();
        registry.Register<ISaleScreenButtonLayoutApiServiceAsyncClient, SaleScreenButtonLayoutApiServiceClient>();
        registry.Register<IWebClient<ISaleScreenButtonLayoutApiServiceClient>, SaleScreenButtonLayoutApiServiceClient>();
        registry.Register<ISaleScreenButtonLayoutApiServiceClient, SaleScreenButtonLayoutApiServiceClient>();
        // SaleScreenToolbarLayoutApiServiceClient, with four bindings of its own.
        registry.Register<IWebClient<ISaleScreenToolbarLayoutApiServiceAsyncClient>, SaleScreenToolbarLayoutApiServiceClient>();
        registry.Register<ISaleScreenToolbarLayoutApiServiceAsyncClient, SaleScreenToolbarLayoutApiServiceClient>();
        registry.Register<IWebClient<ISaleScreenToolbarLayoutApiServiceClient>, SaleScreenToolbarLayoutApiServiceClient>();
        registry.Register<ISaleScreenToolbarLayoutApiServiceClient, SaleScreenToolbarLayoutApiServiceClient>();
        // SettlementApiServiceClient, with four bindings that all map to this class.
        registry.Register<IWebClient<ISettlementApiServiceAsyncClient>, SettlementApiServiceClient>();
        registry.Register<ISettlementApiServiceAsyncClient, SettlementApiServiceClient>();
        registry.Register<IWebClient<ISettlementApiServiceClient>, SettlementApiServiceClient>();
        registry.Register<ISettlementApiServiceClient, SettlementApiServiceClient>();
        // PosStockConsumptionAdjustmentApiServiceClient, with four bindings, kept apart from
        // RecalculateStockConsumptionApiServiceClient above.
        registry.Register<IWebClient<IPosStockConsumptionAdjustmentApiServiceAsyncClient>, PosStockConsumptionAdjustmentApiServiceClient>();
        registry.Register<IPosStockConsumptionAdjustmentApiServiceAsyncClient, PosStockConsumptionAdjustmentApiServiceClient>();
        registry.Register<IWebClient<IPosStockConsumptionAdjustmentApiServiceClient>, PosStockConsumptionAdjustmentApiServiceClient>();
        registry.Register<IPosStockConsumptionAdjustmentApiServiceClient, PosStockConsumptionAdjustmentApiServiceClient>();
        // UiDashboardApiServiceClient, with four bindings in the usual order.
        registry.Register<IWebClient<IUiDashboardApiServiceAsyncClient>, UiDashboardApiServiceClient>();
        registry.Register<IUiDashboardApiServiceAsyncClient, UiDashboardApiServiceClient>();
        registry.Register<IWebClient<IUiDashboardApiServiceClient>, UiDashboardApiServiceClient>();
        registry.Register<IUiDashboardApiServiceClient, UiDashboardApiServiceClient>();
        // The last group is an integration client bound under the same four keys. Any client added
        // after it should follow this same four-line shape.
        registry.Register<IWebClient<IVippsEPaymentIntegrationApiServiceAsyncClient>, VippsEPaymentIntegrationApiServiceClient>();
        registry.Register<IVippsEPaymentIntegrationApiServiceAsyncClient, VippsEPaymentIntegrationApiServiceClient>();
        registry.Register<IWebClient<IVippsEPaymentIntegrationApiServiceClient>, VippsEPaymentIntegrationApiServiceClient>();
        registry.Register<IVippsEPaymentIntegrationApiServiceClient, VippsEPaymentIntegrationApiServiceClient>();
    }
}
