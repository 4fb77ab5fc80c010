/*
 * Registers the point-of-sale web service clients into the container registry it is given. Each of
 * the 45 client classes is bound to four service types, in this order: IWebClient of its async
 * interface, the async interface, IWebClient of its sync interface, and the sync interface. That
 * makes 180 registrations in all. JalbeZas.Build is one caller; it passes the AppContainerBuilder
 * it shares with the other modules' registrars before it builds the container. Nothing here
 * resolves or builds; the registry keeps the result.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Holds no fields, so every instance registers the identical set of bindings.
/// </summary>
internal class ModuleInit : IModuleRegistrar
{
    /// <summary>
    /// Only calls Register on the caller's registry. If it runs twice on one registry, every
    /// binding is added again, and what that does is up to the registry.
    /// </summary>
    public void RegisterComponents(IQualaraAppContainerRegistry registry)
    {
        // A consumer asking for any of these four types gets PointOfSaleActorsApiServiceClient.
        // Only type pairs are given, with no factory or instance, so construction is left to the
        // registry.
        registry.Register<IWebClient<IPointOfSaleActorsApiServiceAsyncClient>, PointOfSaleActorsApiServiceClient>();
        registry.Register<IPointOfSaleActorsApiServiceAsyncClient, PointOfSaleActorsApiServiceClient>();
        registry.Register<IWebClient<IPointOfSaleActorsApiServiceClient>, PointOfSaleActorsApiServiceClient>();
        registry.Register<IPointOfSaleActorsApiServiceClient, PointOfSaleActorsApiServiceClient>();
        // AgentInstanceApiServiceClient has its own four bindings. Dropping one line leaves only
        // that service type without a binding from this registrar; the other three still resolve.
        registry.Register<IWebClient<IAgentInstanceApiServiceAsyncClient>, AgentInstanceApiServiceClient>();
        registry.Register<IAgentInstanceApiServiceAsyncClient, AgentInstanceApiServiceClient>();
        registry.Register<IWebClient<IAgentInstanceApiServiceClient>, AgentInstanceApiServiceClient>();
        registry.Register<IAgentInstanceApiServiceClient, AgentInstanceApiServiceClient>();
        // The IWebClient binding is keyed on the interface, not the class. A consumer must request
        // IWebClient of IAgentProfileApiServiceAsyncClient or of its sync twin to reach
        // AgentProfileApiServiceClient that way.
        registry.Register<IWebClient<IAgentProfileApiServiceAsyncClient>, AgentProfileApiServiceClient>();
        registry.Register<IAgentProfileApiServiceAsyncClient, AgentProfileApiServiceClient>();
        registry.Register<IWebClient<IAgentProfileApiServiceClient>, AgentProfileApiServiceClient>();
        registry.Register<IAgentProfileApiServiceClient, AgentProfileApiServiceClient>();
        // One class, BalanceReportLayoutsApiServiceClient, is bound to both the async and the sync
        // interface, so a change to it must keep both working.
        registry.Register<IWebClient<IBalanceReportLayoutsApiServiceAsyncClient>, BalanceReportLayoutsApiServiceClient>();
        registry.Register<IBalanceReportLayoutsApiServiceAsyncClient, BalanceReportLayoutsApiServiceClient>();
        registry.Register<IWebClient<IBalanceReportLayoutsApiServiceClient>, BalanceReportLayoutsApiServiceClient>();
        registry.Register<IBalanceReportLayoutsApiServiceClient, BalanceReportLayoutsApiServiceClient>();
        // The list is not sorted by name. Search the whole method before adding a client, so that
        // no service type is bound twice.
        registry.Register<IWebClient<IPointOfSaleBatchApiServiceAsyncClient>, PointOfSaleBatchApiServiceClient>();
        registry.Register<IPointOfSaleBatchApiServiceAsyncClient, PointOfSaleBatchApiServiceClient>();
        registry.Register<IWebClient<IPointOfSaleBatchApiServiceClient>, PointOfSaleBatchApiServiceClient>();
        registry.Register<IPointOfSaleBatchApiServiceClient, PointOfSaleBatchApiServiceClient>();
        // A new client is added by copying a complete group like this CardReaderApiServiceClient
        // one and renaming all eight type arguments together.
        registry.Register<IWebClient<ICardReaderApiServiceAsyncClient>, CardReaderApiServiceClient>();
        registry.Register<ICardReaderApiServiceAsyncClient, CardReaderApiServiceClient>();
        registry.Register<IWebClient<ICardReaderApiServiceClient>, CardReaderApiServiceClient>();
        registry.Register<ICardReaderApiServiceClient, CardReaderApiServiceClient>();
        // The next four groups share the CashRegister stem but bind four distinct classes. This
        // one binds CashRegisterCertificateApiServiceClient only.
        registry.Register<IWebClient<ICashRegisterCertificateApiServiceAsyncClient>, CashRegisterCertificateApiServiceClient>();
        registry.Register<ICashRegisterCertificateApiServiceAsyncClient, CashRegisterCertificateApiServiceClient>();
        registry.Register<IWebClient<ICashRegisterCertificateApiServiceClient>, CashRegisterCertificateApiServiceClient>();
        registry.Register<ICashRegisterCertificateApiServiceClient, CashRegisterCertificateApiServiceClient>();
        // CashRegisterReportApiServiceClient's interfaces are separate types from those of
        // CashRegisterApiServiceClient below.
        registry.Register<IWebClient<ICashRegisterReportApiServiceAsyncClient>, CashRegisterReportApiServiceClient>();
        registry.Register<ICashRegisterReportApiServiceAsyncClient, CashRegisterReportApiServiceClient>();
        registry.Register<IWebClient<ICashRegisterReportApiServiceClient>, CashRegisterReportApiServiceClient>();
        registry.Register<ICashRegisterReportApiServiceClient, CashRegisterReportApiServiceClient>();
        // The plain CashRegisterApiServiceClient. Its name is the stem of its three neighbours'
        // names, so a rename by text search can hit their groups too.
        registry.Register<IWebClient<ICashRegisterApiServiceAsyncClient>, CashRegisterApiServiceClient>();
        registry.Register<ICashRegisterApiServiceAsyncClient, CashRegisterApiServiceClient>();
        registry.Register<IWebClient<ICashRegisterApiServiceClient>, CashRegisterApiServiceClient>();
        registry.Register<ICashRegisterApiServiceClient, CashRegisterApiServiceClient>();
        // CashRegisterTransactionApiServiceClient closes the CashRegister run. Each of those four
        // classes is bound in exactly one group of this method.
        registry.Register<IWebClient<ICashRegisterTransactionApiServiceAsyncClient>, CashRegisterTransactionApiServiceClient>();
        registry.Register<ICashRegisterTransactionApiServiceAsyncClient, CashRegisterTransactionApiServiceClient>();
        registry.Register<IWebClient<ICashRegisterTransactionApiServiceClient>, CashRegisterTransactionApiServiceClient>();
        registry.Register<ICashRegisterTransactionApiServiceClient, CashRegisterTransactionApiServiceClient>();
        // The Pos-prefixed classes, such as PosDataExistenceApiServiceClient here, are different
        // classes from the PointOfSale-prefixed ones; both spellings occur in this list.
        registry.Register<IWebClient<IPosDataExistenceApiServiceAsyncClient>, PosDataExistenceApiServiceClient>();
        registry.Register<IPosDataExistenceApiServiceAsyncClient, PosDataExistenceApiServiceClient>();
        registry.Register<IWebClient<IPosDataExistenceApiServiceClient>, PosDataExistenceApiServiceClient>();
        registry.Register<IPosDataExistenceApiServiceClient, PosDataExistenceApiServiceClient>();
        registry.Register<IWebClient<IDataHealthCheckApiServiceAsyncClient>, DataHealthCheckApiServiceClient>();
        registry.Register<IDataHealthCheckApiServiceAsyncClient, DataHealthCheckApiServiceClient>();
        registry.Register<IWebClient<IDataHealthCheckApiServiceClient>, DataHealthCheckApiServiceClient>();
        registry.Register<IDataHealthCheckApiServiceClient, DataHealthCheckApiServiceClient>();
        // Every group keeps the same async-then-sync order, which makes a missing or swapped line
        // easy to spot, as in this PosAccountingDraftUsageApiServiceClient group.
        registry.Register<IWebClient<IPosAccountingDraftUsageApiServiceAsyncClient>, PosAccountingDraftUsageApiServiceClient>();
        registry.Register<IPosAccountingDraftUsageApiServiceAsyncClient, PosAccountingDraftUsageApiServiceClient>();
        registry.Register<IWebClient<IPosAccountingDraftUsageApiServiceClient>, PosAccountingDraftUsageApiServiceClient>();
        registry.Register<IPosAccountingDraftUsageApiServiceClient, PosAccountingDraftUsageApiServiceClient>();
        registry.Register<IWebClient<IExchangeLabelApiServiceAsyncClient>, ExchangeLabelApiServiceClient>();
        registry.Register<IExchangeLabelApiServiceAsyncClient, ExchangeLabelApiServiceClient>();
        registry.Register<IWebClient<IExchangeLabelApiServiceClient>, ExchangeLabelApiServiceClient>();
        registry.Register<IExchangeLabelApiServiceClient, ExchangeLabelApiServiceClient>();
        // Binding both IWebClient wrappers and both interfaces to
        // PointOfSaleFacadeApiServiceClient keeps all four lookups on the same class.
        registry.Register<IWebClient<IPointOfSaleFacadeApiServiceAsyncClient>, PointOfSaleFacadeApiServiceClient>();
        registry.Register<IPointOfSaleFacadeApiServiceAsyncClient, PointOfSaleFacadeApiServiceClient>();
        registry.Register<IWebClient<IPointOfSaleFacadeApiServiceClient>, PointOfSaleFacadeApiServiceClient>();
        registry.Register<IPointOfSaleFacadeApiServiceClient, PointOfSaleFacadeApiServiceClient>();
        registry.Register<IWebClient<IPosInvoiceApiServiceAsyncClient>, PosInvoiceApiServiceClient>();
        registry.Register<IPosInvoiceApiServiceAsyncClient, PosInvoiceApiServiceClient>();
        registry.Register<IWebClient<IPosInvoiceApiServiceClient>, PosInvoiceApiServiceClient>();
        registry.Register<IPosInvoiceApiServiceClient, PosInvoiceApiServiceClient>();
        registry.Register<IWebClient<IPosProductApiServiceAsyncClient>, PosProductApiServiceClient>();
        registry.Register<IPosProductApiServiceAsyncClient, PosProductApiServiceClient>();
        registry.Register<IWebClient<IPosProductApiServiceClient>, PosProductApiServiceClient>();
        registry.Register<IPosProductApiServiceClient, PosProductApiServiceClient>();
        // RecalculateStockConsumptionApiServiceClient is a different class from
        // PosStockConsumptionAdjustmentApiServiceClient near the end of the method, despite the
        // shared words.
        registry.Register<IWebClient<IRecalculateStockConsumptionApiServiceAsyncClient>, RecalculateStockConsumptionApiServiceClient>();
        registry.Register<IRecalculateStockConsumptionApiServiceAsyncClient, RecalculateStockConsumptionApiServiceClient>();
        registry.Register<IWebClient<IRecalculateStockConsumptionApiServiceClient>, RecalculateStockConsumptionApiServiceClient>();
        registry.Register<IRecalculateStockConsumptionApiServiceClient, RecalculateStockConsumptionApiServiceClient>();
        // This group and the next two bind the AgentAppConnection, AgentClientConnection and
        // AgentEmulation client classes, each with its own four service types.
        registry.Register<IWebClient<IAgentAppConnectionApiServiceAsyncClient>, AgentAppConnectionApiServiceClient>();
        registry.Register<IAgentAppConnectionApiServiceAsyncClient, AgentAppConnectionApiServiceClient>();
        registry.Register<IWebClient<IAgentAppConnectionApiServiceClient>, AgentAppConnectionApiServiceClient>();
        registry.Register<IAgentAppConnectionApiServiceClient, AgentAppConnectionApiServiceClient>();
        // Only the word Client, in place of App, separates these interface names from the group
        // above, so check both when editing.
        registry.Register<IWebClient<IAgentClientConnectionApiServiceAsyncClient>, AgentClientConnectionApiServiceClient>();
        registry.Register<IAgentClientConnectionApiServiceAsyncClient, AgentClientConnectionApiServiceClient>();
        registry.Register<IWebClient<IAgentClientConnectionApiServiceClient>, AgentClientConnectionApiServiceClient>();
        registry.Register<IAgentClientConnectionApiServiceClient, AgentClientConnectionApiServiceClient>();
        registry.Register<IWebClient<IAgentEmulationApiServiceAsyncClient>, AgentEmulationApiServiceClient>();
        registry.Register<IAgentEmulationApiServiceAsyncClient, AgentEmulationApiServiceClient>();
        registry.Register<IWebClient<IAgentEmulationApiServiceClient>, AgentEmulationApiServiceClient>();
        registry.Register<IAgentEmulationApiServiceClient, AgentEmulationApiServiceClient>();
        // Three MobilePay-prefixed classes follow, each with its own four bindings. This one binds
        // MobilePayIntegrationApiServiceClient.
        registry.Register<IWebClient<IMobilePayIntegrationApiServiceAsyncClient>, MobilePayIntegrationApiServiceClient>();
        registry.Register<IMobilePayIntegrationApiServiceAsyncClient, MobilePayIntegrationApiServiceClient>();
        registry.Register<IWebClient<IMobilePayIntegrationApiServiceClient>, MobilePayIntegrationApiServiceClient>();
        registry.Register<IMobilePayIntegrationApiServiceClient, MobilePayIntegrationApiServiceClient>();
        registry.Register<IWebClient<IMobilePayPosApiServiceAsyncClient>, MobilePayPosApiServiceClient>();
        registry.Register<IMobilePayPosApiServiceAsyncClient, MobilePayPosApiServiceClient>();
        registry.Register<IWebClient<IMobilePayPosApiServiceClient>, MobilePayPosApiServiceClient>();
        registry.Register<IMobilePayPosApiServiceClient, MobilePayPosApiServiceClient>();
        registry.Register<IWebClient<IMobilePayStoreApiServiceAsyncClient>, MobilePayStoreApiServiceClient>();
        registry.Register<IMobilePayStoreApiServiceAsyncClient, MobilePayStoreApiServiceClient>();
        registry.Register<IWebClient<IMobilePayStoreApiServiceClient>, MobilePayStoreApiServiceClient>();
        registry.Register<IMobilePayStoreApiServiceClient, MobilePayStoreApiServiceClient>();
        // As in every group, the IWebClient form is registered before the bare interface, once for
        // async and once for sync.
        registry.Register<IWebClient<IPointOfSaleNumberSeriesApiServiceAsyncClient>, PointOfSaleNumberSeriesApiServiceClient>();
        registry.Register<IPointOfSaleNumberSeriesApiServiceAsyncClient, PointOfSaleNumberSeriesApiServiceClient>();
        registry.Register<IWebClient<IPointOfSaleNumberSeriesApiServiceClient>, PointOfSaleNumberSeriesApiServiceClient>();
        registry.Register<IPointOfSaleNumberSeriesApiServiceClient, PointOfSaleNumberSeriesApiServiceClient>();
        registry.Register<IWebClient<IOfflineAppApiServiceAsyncClient>, OfflineAppApiServiceClient>();
        registry.Register<IOfflineAppApiServiceAsyncClient, OfflineAppApiServiceClient>();
        registry.Register<IWebClient<IOfflineAppApiServiceClient>, OfflineAppApiServiceClient>();
        registry.Register<IOfflineAppApiServiceClient, OfflineAppApiServiceClient>();
        // OutgoingExpenseAttachmentApiServiceClient comes just before
        // OutgoingExpenseApiServiceClient. The two share a name stem but are separate classes with
        // separate interfaces.
        registry.Register<IWebClient<IOutgoingExpenseAttachmentApiServiceAsyncClient>, OutgoingExpenseAttachmentApiServiceClient>();
        registry.Register<IOutgoingExpenseAttachmentApiServiceAsyncClient, OutgoingExpenseAttachmentApiServiceClient>();
        registry.Register<IWebClient<IOutgoingExpenseAttachmentApiServiceClient>, OutgoingExpenseAttachmentApiServiceClient>();
        registry.Register<IOutgoingExpenseAttachmentApiServiceClient, OutgoingExpenseAttachmentApiServiceClient>();
        registry.Register<IWebClient<IOutgoingExpenseApiServiceAsyncClient>, OutgoingExpenseApiServiceClient>();
        registry.Register<IOutgoingExpenseApiServiceAsyncClient, OutgoingExpenseApiServiceClient>();
        registry.Register<IWebClient<IOutgoingExpenseApiServiceClient>, OutgoingExpenseApiServiceClient>();
        registry.Register<IOutgoingExpenseApiServiceClient, OutgoingExpenseApiServiceClient>();
        registry.Register<IWebClient<IPointOfSalePreferencesApiServiceAsyncClient>, PointOfSalePreferencesApiServiceClient>();
        registry.Register<IPointOfSalePreferencesApiServiceAsyncClient, PointOfSalePreferencesApiServiceClient>();
        registry.Register<IWebClient<IPointOfSalePreferencesApiServiceClient>, PointOfSalePreferencesApiServiceClient>();
        registry.Register<IPointOfSalePreferencesApiServiceClient, PointOfSalePreferencesApiServiceClient>();
        // ProductDashboardTabApiServiceClient shares no service type with
        // UiDashboardApiServiceClient, which has its own group further down.
        registry.Register<IWebClient<IProductDashboardTabApiServiceAsyncClient>, ProductDashboardTabApiServiceClient>();
        registry.Register<IProductDashboardTabApiServiceAsyncClient, ProductDashboardTabApiServiceClient>();
        registry.Register<IWebClient<IProductDashboardTabApiServiceClient>, ProductDashboardTabApiServiceClient>();
        registry.Register<IProductDashboardTabApiServiceClient, ProductDashboardTabApiServiceClient>();
        registry.Register<IWebClient<IRevenueBudgetApiServiceAsyncClient>, RevenueBudgetApiServiceClient>();
        registry.Register<IRevenueBudgetApiServiceAsyncClient, RevenueBudgetApiServiceClient>();
        registry.Register<IWebClient<IRevenueBudgetApiServiceClient>, RevenueBudgetApiServiceClient>();
        registry.Register<IRevenueBudgetApiServiceClient, RevenueBudgetApiServiceClient>();
        // Sale-prefixed classes run from here through SaleScreenToolbarLayoutApiServiceClient,
        // with GiftCards and RefundCoupons mixed in. This group binds
        // SaleRefundAgentApiServiceClient.
        registry.Register<IWebClient<ISaleRefundAgentApiServiceAsyncClient>, SaleRefundAgentApiServiceClient>();
        registry.Register<ISaleRefundAgentApiServiceAsyncClient, SaleRefundAgentApiServiceClient>();
        registry.Register<IWebClient<ISaleRefundAgentApiServiceClient>, SaleRefundAgentApiServiceClient>();
        registry.Register<ISaleRefundAgentApiServiceClient, SaleRefundAgentApiServiceClient>();
        // The SaleRefund interface names are the stem of the SaleRefundAgent ones above, which
        // matters when renaming by search.
        registry.Register<IWebClient<ISaleRefundApiServiceAsyncClient>, SaleRefundApiServiceClient>();
        registry.Register<ISaleRefundApiServiceAsyncClient, SaleRefundApiServiceClient>();
        registry.Register<IWebClient<ISaleRefundApiServiceClient>, SaleRefundApiServiceClient>();
        registry.Register<ISaleRefundApiServiceClient, SaleRefundApiServiceClient>();
        registry.Register<IWebClient<ISaleReservationApiServiceAsyncClient>, SaleReservationApiServiceClient>();
        registry.Register<ISaleReservationApiServiceAsyncClient, SaleReservationApiServiceClient>();
        registry.Register<IWebClient<ISaleReservationApiServiceClient>, SaleReservationApiServiceClient>();
        registry.Register<ISaleReservationApiServiceClient, SaleReservationApiServiceClient>();
        // ISaleApiServiceAsyncClient and ISaleApiServiceClient are distinct types from every other
        // Sale-prefixed interface here, and they bind only SaleApiServiceClient.
        registry.Register<IWebClient<ISaleApiServiceAsyncClient>, SaleApiServiceClient>();
        registry.Register<ISaleApiServiceAsyncClient, SaleApiServiceClient>();
        registry.Register<IWebClient<ISaleApiServiceClient>, SaleApiServiceClient>();
        registry.Register<ISaleApiServiceClient, SaleApiServiceClient>();
        registry.Register<IWebClient<IGiftCardsApiServiceAsyncClient>, GiftCardsApiServiceClient>();
        registry.Register<IGiftCardsApiServiceAsyncClient, GiftCardsApiServiceClient>();
        registry.Register<IWebClient<IGiftCardsApiServiceClient>, GiftCardsApiServiceClient>();
        registry.Register<IGiftCardsApiServiceClient, GiftCardsApiServiceClient>();
        registry.Register<IWebClient<ISaleLoyaltyPointsApiServiceAsyncClient>, SaleLoyaltyPointsApiServiceClient>();
        registry.Register<ISaleLoyaltyPointsApiServiceAsyncClient, SaleLoyaltyPointsApiServiceClient>();
        registry.Register<IWebClient<ISaleLoyaltyPointsApiServiceClient>, SaleLoyaltyPointsApiServiceClient>();
        registry.Register<ISaleLoyaltyPointsApiServiceClient, SaleLoyaltyPointsApiServiceClient>();
        registry.Register<IWebClient<ISaleReceiptApiServiceAsyncClient>, SaleReceiptApiServiceClient>();
        registry.Register<ISaleReceiptApiServiceAsyncClient, SaleReceiptApiServiceClient>();
        registry.Register<IWebClient<ISaleReceiptApiServiceClient>, SaleReceiptApiServiceClient>();
        registry.Register<ISaleReceiptApiServiceClient, SaleReceiptApiServiceClient>();
        // RefundCouponsApiServiceClient is separate from the SaleRefund classes above, which have
        // their own bindings.
        registry.Register<IWebClient<IRefundCouponsApiServiceAsyncClient>, RefundCouponsApiServiceClient>();
        registry.Register<IRefundCouponsApiServiceAsyncClient, RefundCouponsApiServiceClient>();
        registry.Register<IWebClient<IRefundCouponsApiServiceClient>, RefundCouponsApiServiceClient>();
        registry.Register<IRefundCouponsApiServiceClient, RefundCouponsApiServiceClient>();
        // SaleScreenButtonLayoutApiServiceClient here and SaleScreenToolbarLayoutApiServiceClient
        // next are two classes whose interfaces differ only in Button versus Toolbar.
        registry.Register<IWebClient<ISaleScreenButtonLayoutApiServiceAsyncClient>, SaleScreenButtonLayoutApiServiceClient>();
        registry.Register<ISaleScreenButtonLayoutApiServiceAsyncClient, SaleScreenButtonLayoutApiServiceClient>();
        registry.Register<IWebClient<ISaleScreenButtonLayoutApiServiceClient>, SaleScreenButtonLayoutApiServiceClient>();
        registry.Register<ISaleScreenButtonLayoutApiServiceClient, SaleScreenButtonLayoutApiServiceClient>();
        registry.Register<IWebClient<ISaleScreenToolbarLayoutApiServiceAsyncClient>, SaleScreenToolbarLayoutApiServiceClient>();
        registry.Register<ISaleScreenToolbarLayoutApiServiceAsyncClient, SaleScreenToolbarLayoutApiServiceClient>();
        registry.Register<IWebClient<ISaleScreenToolbarLayoutApiServiceClient>, SaleScreenToolbarLayoutApiServiceClient>();
        registry.Register<ISaleScreenToolbarLayoutApiServiceClient, SaleScreenToolbarLayoutApiServiceClient>();
        registry.Register<IWebClient<ISettlementApiServiceAsyncClient>, SettlementApiServiceClient>();
        registry.Register<ISettlementApiServiceAsyncClient, SettlementApiServiceClient>();
        registry.Register<IWebClient<ISettlementApiServiceClient>, SettlementApiServiceClient>();
        registry.Register<ISettlementApiServiceClient, SettlementApiServiceClient>();
        // PosStockConsumptionAdjustmentApiServiceClient is a different class from
        // RecalculateStockConsumptionApiServiceClient earlier in the list.
        registry.Register<IWebClient<IPosStockConsumptionAdjustmentApiServiceAsyncClient>, PosStockConsumptionAdjustmentApiServiceClient>();
        registry.Register<IPosStockConsumptionAdjustmentApiServiceAsyncClient, PosStockConsumptionAdjustmentApiServiceClient>();
        registry.Register<IWebClient<IPosStockConsumptionAdjustmentApiServiceClient>, PosStockConsumptionAdjustmentApiServiceClient>();
        registry.Register<IPosStockConsumptionAdjustmentApiServiceClient, PosStockConsumptionAdjustmentApiServiceClient>();
        registry.Register<IWebClient<IUiDashboardApiServiceAsyncClient>, UiDashboardApiServiceClient>();
        registry.Register<IUiDashboardApiServiceAsyncClient, UiDashboardApiServiceClient>();
        registry.Register<IWebClient<IUiDashboardApiServiceClient>, UiDashboardApiServiceClient>();
        registry.Register<IUiDashboardApiServiceClient, UiDashboardApiServiceClient>();
        // VippsEPaymentIntegrationApiServiceClient ends the list. A client added after it needs
        // all four lines, or some of its interfaces stay unbound.
        registry.Register<IWebClient<IVippsEPaymentIntegrationApiServiceAsyncClient>, VippsEPaymentIntegrationApiServiceClient>();
        registry.Register<IVippsEPaymentIntegrationApiServiceAsyncClient, VippsEPaymentIntegrationApiServiceClient>();
        registry.Register<IWebClient<IVippsEPaymentIntegrationApiServiceClient>, VippsEPaymentIntegrationApiServiceClient>();
        registry.Register<IVippsEPaymentIntegrationApiServiceClient, VippsEPaymentIntegrationApiServiceClient>();
    }
}
