#nullable disable

using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.BaseActorImportAction {
    /// <summary>
    /// Resolves the category, relation and sales price type clients once from the container. The
    /// constructor casts to IQualaraAppContainer, so any other IAppContainer throws
    /// InvalidCastException here.
    /// </summary>
    public class ApiResolver {
        public ApiResolver(IAppContainer appContainer) {
            DebtorCategoryApiServiceClient = ((IQualaraAppContainer) appContainer).Resolve<IDebtorCategoryApiServiceClient>();
            CreditorCategoryApiServiceClient = ((IQualaraAppContainer) appContainer).Resolve<ICreditorCategoryApiServiceClient>();
            ActorRelationApiService = ((IQualaraAppContainer) appContainer).Resolve<IActorRelationApiServiceClient>();
            SalesPriceTypeApiServiceClient = ((IQualaraAppContainer) appContainer).Resolve<ISalesPriceTypeApiServiceClient>();
        }

        public ICreditorCategoryApiServiceClient CreditorCategoryApiServiceClient { get; }

        public IDebtorCategoryApiServiceClient DebtorCategoryApiServiceClient { get; }
        public IActorRelationApiServiceClient ActorRelationApiService { get; }

        public ISalesPriceTypeApiServiceClient SalesPriceTypeApiServiceClient { get; }
    }
}
