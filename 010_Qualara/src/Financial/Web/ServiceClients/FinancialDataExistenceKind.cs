namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Die Art der Typen.
    /// </summary>
    public enum FinancialDataExistenceKind
    {
        /// <summary>
        ///     Die Aufträge des Kunden. Wird bei den <see cref="IFinancialCustomerApiServiceClient" />
        ///     verwendet.
        /// </summary>
        ActorSalesOrder = 1,

        /// <summary>
        ///     Die Lieferungen des Kunden. Wird bei den <see cref="IFinancialCustomerApiServiceClient" />
        ///     verwendet.
        /// </summary>
        ActorDispatch,

        /// <summary>
        ///     Die Loyalitätspunkten und ihre Abrechungen des Kunden. Wird bei den
        ///     <see cref="IFinancialCustomerApiServiceClient" />
        ///     verwendet.
        /// </summary>
        Loyalty,

        /// <summary>
        ///     Die Rechnungen des Kunden. Wird bei den <see cref="IFinancialCustomerApiServiceClient" />
        ///     verwendet.
        /// </summary>
        ActorInvoice,

        /// <summary>
        ///     Die Produkt-Instanzen des Kunden. Wird bei den <see cref="IFinancialCustomerApiServiceClient" />
        ///     verwendet.
        /// </summary>
        ActorProductInstance,

        /// <summary>
        ///     Die Angebote des Kunden. Wird bei den <see cref="IFinancialCustomerApiServiceClient" />
        ///     verwendet.
        /// </summary>
        ActorSalesOrderQuote,

        /// <summary>
        ///     Die Tasks vom Verkaufsauftrag. Wird bei der
        ///     <see cref="IFinancialSalesOrderApiServiceClient" /> verwendet.
        /// </summary>
        SalesOrderTask,

        /// <summary>
        ///     Die anhängende Verkaufsaufträgen von Verkaufsauftrag. Wird bei der
        ///     <see cref="IFinancialSalesOrderApiServiceClient" /> verwendet.
        /// </summary>
        ChildSalesOrder,
        
        /// <summary>
        ///     Die Attachments vom Verkaufsauftrag. Wird bei der
        ///     <see cref="IFinancialSalesOrderApiServiceClient" /> verwendet.
        /// </summary>
        SalesOrderAttachment,
        
        /// <summary>
        ///     Die Worklogs vom Verkaufsauftragsaufgabe. Wird bei der
        ///     <see cref="IFinancialSalesOrderApiServiceClient" /> verwendet.
        /// </summary>
        SalesOrderTaskWorklog,

        /// <summary>
        ///     Die Smses vom Verkaufsauftrag. Wird bei der
        ///     <see cref="IFinancialSalesOrderApiServiceClient" /> verwendet.
        /// </summary>
        SalesOrderSms,

        /// <summary>
        ///     Die Produkt-Instanzen beim Angebot. Wird bei der
        ///     <see cref="IInvoiceFinancialProductInstanceApiServiceClient" /> verwendet.
        /// </summary>
        ProductInstanceSalesOrderQuote,

        /// <summary>
        ///     Die Produkt-Instanzen bei Verkaufsaufträgen. Wird bei der
        ///     <see cref="IInvoiceFinancialProductInstanceApiServiceClient" /> verwendet.
        /// </summary>
        ProductInstanceSalesOrder,

        /// <summary>
        ///     Die Produkt-Instanzen bei Lieferbelegen. Wird bei der
        ///     <see cref="IInvoiceFinancialProductInstanceApiServiceClient" /> verwendet.
        /// </summary>
        ProductInstanceDispatch,

        /// <summary>
        ///     Die Produkt-Instanzen bei Rechnungen. Wird bei der
        ///     <see cref="IInvoiceFinancialProductInstanceApiServiceClient" /> verwendet.
        /// </summary>
        ProductInstanceInvoice,

        /// <summary>
        ///     Die Produkt-Instanzen bei Lieferantenbestellungen. Wird bei der
        ///     <see cref="IInvoiceFinancialProductInstanceApiServiceClient" /> verwendet.
        /// </summary>
        ProductInstancePurchaseOrder,

        /// <summary>
        ///     Die Produkt-Instanzen bei Wareneingängen. Wird bei der
        ///     <see cref="IInvoiceFinancialProductInstanceApiServiceClient" /> verwendet.
        /// </summary>
        ProductInstancePurchaseDelivery,

        /// <summary>
        ///     Die Produkt-Instanzen bei Lieferantenrechnungen. Wird bei der
        ///     <see cref="IInvoiceFinancialProductInstanceApiServiceClient" /> verwendet.
        /// </summary>
        ProductInstancePurchaseInvoice,

        /// <summary>
        ///     Die Smses vom Beleg. Wird bei der
        ///     <see cref="IFinancialInvoiceApiServiceClient" /> verwendet.
        /// </summary>
        InvoiceSms,

        /// <summary>
        ///     Die Sendungen eines Auftrages oder einer Rechnung. Wir bei zwei
        ///     Varianten von <see cref="IFinancialShipmentApiServiceClient" /> verwendet.
        /// </summary>
        Shipments = 21,

        /// <summary>
        ///     Die Nachlässen des Kunden. Wird bei den <see cref="IFinancialProductApiServiceClient" />
        ///     verwendet.
        /// </summary>
        ActorDiscounts,

        /// <summary>
        ///     Die Nachlässen des Produkts. Wird bei den <see cref="IFinancialActorDomainApiServiceClient" />
        ///     verwendet.
        /// </summary>
        ProductDiscounts,

        /// <summary>
        ///     Die Verkaufsauftragsangebote des Produkts. Wird bei der
        ///     <see cref="IFinancialProductApiServiceClient" /> verwendet.
        /// </summary>
        ProductSalesOrderQuote,

        /// <summary>
        ///     Die Verkaufsaufträge des Produkts. Wird bei der
        ///     <see cref="IFinancialProductApiServiceClient" /> verwendet.
        /// </summary>
        ProductSalesOrder,

        /// <summary>
        ///     Die Lieferbelege des Produkts. Wird bei der
        ///     <see cref="IFinancialProductApiServiceClient" /> verwendet.
        /// </summary>
        ProductDispatch,

        /// <summary>
        ///     Die Rechnungen des Produkts. Wird bei der
        ///     <see cref="IFinancialProductApiServiceClient" /> verwendet.
        /// </summary>
        ProductInvoice,

        /// <summary>
        ///     Die Einkaufsbestellungen des Einkaufsfbeleg-Typs. Wird bei der
        ///     <see cref="IFinancialProductApiServiceClient" /> verwendet.
        /// </summary>
        ProductPurchaseOrder,

        /// <summary>
        ///     Die Wareneingänge des Einkaufsfbeleg-Typs. Wird bei der
        ///     <see cref="IFinancialProductApiServiceClient" /> verwendet.
        /// </summary>
        ProductPurchaseDelivery,

        /// <summary>
        ///     Die Einkaufsrechnungen des Einkaufsfbeleg-Typs. Wird bei der
        ///     <see cref="IFinancialProductApiServiceClient" /> verwendet.
        /// </summary>
        ProductPurchaseInvoice,

        /// <summary>
        ///     Die Abonnements des Referenzobjektes. Wird bei der
        ///     <see cref="IFinancialActorApiServiceClient" /> verwendet.
        /// </summary>
        CustomerSubscription,

        /// <summary>
        ///     Die Vermietverträge als Auslösungsgrund.
        /// </summary>
        CustomerRentalContract,

        /// <summary>
        ///     Die Dokumenten des Verkaufsbelegs. Wird bei der
        ///     <see cref="IInvoiceFinancialInvoiceApiServiceClient" /> verwendet.
        /// </summary>
        InvoiceAttachment,

        /// <summary>
        ///     Die Link zu Zahungsdienstleister (ePay) des Verkaufsauftrages. Wird bei der
        ///     <see cref="IFinancialSalesOrderApiServiceClient" /> verwendet.
        /// </summary>
        SalesOrderPaymentLink,

        /// <summary>
        ///     Die Link zu Zahungsdienstleister (ePay) des Verkaufsbeleges. Wird bei der
        ///     <see cref="IFinancialInvoiceApiServiceClient" /> verwendet.
        /// </summary>
        InvoicePaymentLink,

        /// <summary>
        ///     Die Einkaufsbestellungen des Lieferanten. Wird bei den <see cref="IFinancialCustomerApiServiceClient" />
        ///     verwendet.
        /// </summary>
        ActorPurchaseOrder,

        /// <summary>
        ///     Die Wareneingänge des Lieferanten. Wird bei den <see cref="IFinancialCustomerApiServiceClient" />
        ///     verwendet.
        /// </summary>
        ActorPurchaseDelivery,

        /// <summary>
        ///     Die Einkaufsrechnungen des Lieferanten. Wird bei den <see cref="IFinancialCustomerApiServiceClient" />
        ///     verwendet.
        /// </summary>
        ActorPurchaseInvoice,

        /// <summary>
        ///     Die Belege der Einkaufsrechnung. Wird bei der
        ///     <see cref="IFinancialPurchaseInvoiceApiServiceClient" /> verwendet.
        /// </summary>
        PurchaseInvoiceAttachment,

        /// <summary>
        ///     Die Finanzadressen des Akteurs. Wird bei der
        ///     <see cref="IFinancialActorApiServiceClient" /> verwendet.
        /// </summary>
        ActorFinancialAddress,

        /// <summary>
        ///     Die Umfragen vom Verkaufsbeleg. Wird bei der
        ///     <see cref="IFinancialInvoiceApiServiceClient" /> verwendet.
        /// </summary>
        SalesOrderSurveys,

        /// <summary>
        ///     Die Umfragen vom Akteur. Wird bei der
        ///     <see cref="IFinancialCustomerApiServiceClient" /> verwendet.
        /// </summary>
        ActorSurveys,

        /// <summary>
        ///     Die Umfragen vom Instance. Wird bei der
        ///     <see cref="IFinancialProductInstanceApiServiceClient" /> verwendet.
        /// </summary>
        ProductInstanceSurveys
    }
}
