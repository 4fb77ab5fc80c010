/*
 * Resolves nine service clients from the application container once, at construction, and exposes
 * them as public fields. An internal-transfer import can then reach the stock transfer,
 * organizational unit, invoice, purchase invoice, actor, product, financial account and debtor and
 * creditor category services through this one object.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.InternalTransferImportAction
{
    public class InternalTransferServiceResolver
    {

        /// <summary>
        /// These fields are public and not readonly, so any caller holding the resolver can read or
        /// replace a client after construction.
        /// </summary>
        public IStockTransferApiServiceClient StockTransferApiServiceClient;
        public IOrganizationalUnitApiServiceClient OrganizationalUnitApiServiceClient;
        public IInvoiceApiServiceClient InvoiceApiServiceClient;
        public IPurchaseInvoiceApiServiceClient PurchaseInvoiceApiServiceClient;
        public IActorApiServiceClient ActorApiServiceClient;
        public IProductApiServiceClient ProductApiServiceClient;
        public IFinancialAccountApiServiceClient FinancialAccountApiServiceClient;
        public IDebtorCategoryApiServiceClient DebtorCategoryApiServiceClient;
        public ICreditorCategoryApiServiceClient CreditorCategoryApiServiceClient;

        /// <summary>
        /// Each client is resolved once, in the order below, and nothing is resolved later. The
        /// fields keep whatever Resolve returned at construction, so registrations made after this
        /// point are not picked up.
        /// </summary>
        public InternalTransferServiceResolver(IAppContainer appContainer)
        {
            // The container is used through IQualaraAppContainer, which Resolve is called on for
            // each client below.
            IQualaraAppContainer container = appContainer;
            StockTransferApiServiceClient = container.Resolve<IStockTransferApiServiceClient>();
            OrganizationalUnitApiServiceClient = container.Resolve<IOrganizationalUnitApiServiceClient>();
            InvoiceApiServiceClient = container.Resolve<IInvoiceApiServiceClient>();
            PurchaseInvoiceApiServiceClient = container.Resolve<IPurchaseInvoiceApiServiceClient>();
            ActorApiServiceClient = container.Resolve<IActorApiServiceClient>();
            ProductApiServiceClient = container.Resolve<IProductApiServiceClient>();
            FinancialAccountApiServiceClient = container.Resolve<IFinancialAccountApiServiceClient>();
            DebtorCategoryApiServiceClient = container.Resolve<IDebtorCategoryApiServiceClient>();
            CreditorCategoryApiServiceClient = container.Resolve<ICreditorCategoryApiServiceClient>();
        }
    }
}
