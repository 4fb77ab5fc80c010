/*
 * Declares permission keys as dotted lowercase strings, plus an int and two names tied to one
 * entity. Most keys start with "navigation.access." followed by the member name after "Access",
 * split into lowercase words; for example AccessSalesOrderTypes gives
 * "navigation.access.sales.order.types". Because these are const, their literals are compiled into
 * referencing assemblies, so a changed literal needs every dependent rebuilt.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialNavigationSecurityConstants
    {
        public const string AccessActionCodes = "navigation.access.action.codes";
        /// <summary>
        /// The literal inserts "financial" between "access" and the rest, which the word-splitting
        /// rule would not produce from the member name.
        /// </summary>
        public const string AccessAttachmentTypes = "navigation.access.financial.attachment.types";
        public const string AccessDataHealthChecks = "navigation.access.data.health.checks";
        /// <summary>
        /// This key and AccessLimitsConfigure use the "navigation.configure." prefix instead,
        /// giving "navigation.configure.discounts" and "navigation.configure.limits"; the trailing
        /// Configure in the member name is not in the literal.
        /// </summary>
        public const string AccessDiscountsConfigure = "navigation.configure.discounts";
        public const string AccessDispatches = "navigation.access.dispatches";
        public const string AccessExchangeRates = "navigation.access.exchange.rates";
        public const string AccessFinancialSettings = "navigation.access.financial.settings";
        public const string AccessGiftCards = "navigation.access.gift.cards";
        public const string AccessGiftCardTypes = "navigation.access.gift.card.types";
        public const string AccessIncomingEan = "navigation.access.incoming.ean";
        public const string AccessIncomingEmailCategories = "navigation.access.incoming.email.categories";
        public const string AccessIncomingEmailInboxes = "navigation.access.incoming.email.inboxes";
        public const string AccessIncomingEmails = "navigation.access.incoming.emails";
        public const string AccessInvoiceEan = "navigation.access.invoice.ean";
        public const string AccessInvoices = "navigation.access.invoices";
        public const string AccessLimitsConfigure = "navigation.configure.limits";
        public const string AccessLoyaltyPrograms = "navigation.access.loyalty.programs";
        public const string AccessMyDay = "navigation.access.my.day";
        public const string AccessOutgoingExpenses = "navigation.access.outgoing.expenses";
        public const string AccessOutgoingPayments = "navigation.access.outgoing.payments";
        public const string AccessPaymentLinkMessages = "navigation.access.payment.link.messages";
        public const string AccessPaymentLinkMessageSettings = "navigation.access.payment.link.message.settings";
        public const string AccessPaymentLinks = "navigation.access.payment.links";
        public const string AccessPurchaseDeliveries = "navigation.access.purchase.deliveries";
        public const string AccessPurchaseInvoices = "navigation.access.purchase.invoices";
        public const string AccessPurchaseOrders = "navigation.access.purchase.orders";
        public const string AccessRecalculateStockConsumption = "navigation.access.recalculate.stock.consumption";
        public const string AccessRefundCoupons = "navigation.access.refund.coupons";
        public const string AccessRentalContracts = "navigation.access.rental.contracts";
        public const string AccessSalesOrderItemStates = "navigation.access.sales.order.item.states";
        public const string AccessSalesOrderQuotes = "navigation.access.sales.order.quotes";
        public const string AccessSalesOrders = "navigation.access.sales.orders";
        public const string AccessSalesOrderTypes = "navigation.access.sales.order.types";
        public const string AccessSalesSubscriptions = "navigation.access.sales.subscriptions";
        public const string AccessShippingMethods = "navigation.access.shipping.methods";
        /// <summary>
        /// The plural Surveys maps to a singular "survey", while AccessSurveyTypes keeps
        /// "survey.types"; take literals from these declarations, not from the member names.
        /// </summary>
        public const string AccessSurveys = "navigation.access.survey";
        public const string AccessSurveyTypes = "navigation.access.survey.types";
        public const string AccessSyncTool = "navigation.access.sync.tool";
        public const string AccessTasks = "navigation.access.tasks";
        public const string AccessTimeTrackers = "navigation.access.time.trackers";
        /// <summary>
        /// This literal is a string prefix of the dashboards setup literal on the next member, so
        /// only an exact comparison tells the two apart.
        /// </summary>
        public const string AccessUiDashboards = "navigation.access.ui.dashboards";
        public const string AccessUiDashboardsSetup = "navigation.access.ui.dashboards.setip";
        /// <summary>
        /// Unlike the other members, EntityId is an int rather than a string; it holds 1.
        /// </summary>
        public const int EntityId = 1;
        /// <summary>
        /// EntityTypeSystemName and PermissionTypeCategorySystemName hold the same literal,
        /// "financial.navigation", but as separate constants, so editing one leaves the other
        /// unchanged.
        /// </summary>
        public const string EntityTypeSystemName = "financial.navigation";
        public const string PermissionTypeCategorySystemName = "financial.navigation";
    }
}
