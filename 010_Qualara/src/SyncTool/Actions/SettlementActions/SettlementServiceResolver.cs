/*
 * Gathers the eight service clients used for settlements into one object, covering organizational
 * units, invoices, purchase invoices, actors, products, financial accounts, debtor categories and
 * creditor categories. Callers read a client from a property instead of resolving it themselves.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.SettlementActions
{
  /// <summary>
  /// Resolves all service clients once, at construction. The cast throws if the container is not an
  /// IQualaraAppContainer.
  /// </summary>
  public class SettlementServiceResolver
  {
    /// <summary>
    /// Get-only auto-properties can be assigned only in the constructor, so each client stays fixed
    /// for the resolver's lifetime.
    /// </summary>
    public IOrganizationalUnitApiServiceClient OrganizationalUnitApiServiceClient { get; }
    public IInvoiceApiServiceClient InvoiceApiServiceClient { get; }
    public IPurchaseInvoiceApiServiceClient PurchaseInvoiceApiServiceClient { get; }
    public IActorApiServiceClient ActorApiServiceClient { get; }
    public IProductApiServiceClient ProductApiServiceClient { get; }
    public IFinancialAccountApiServiceClient FinancialAccountApiServiceClient { get; }
    public IDebtorCategoryApiServiceClient DebtorCategoryApiServiceClient { get; }
    public ICreditorCategoryApiServiceClient CreditorCategoryApiServiceClient { get; }

    /// <summary>
    /// If any Resolve call throws, construction ends there, so no resolver with only some
    /// properties set is ever returned to a caller.
    /// </summary>
    public SettlementServiceResolver(IAppContainer appContainer)
    {
      OrganizationalUnitApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<IOrganizationalUnitApiServiceClient>();
      InvoiceApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<IInvoiceApiServiceClient>();
      PurchaseInvoiceApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<IPurchaseInvoiceApiServiceClient>();
      ActorApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<IActorApiServiceClient>();
      ProductApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<IProductApiServiceClient>();
      FinancialAccountApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<IFinancialAccountApiServiceClient>();
      DebtorCategoryApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<IDebtorCategoryApiServiceClient>();
      CreditorCategoryApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<ICreditorCategoryApiServiceClient>();
    }
  }
}
