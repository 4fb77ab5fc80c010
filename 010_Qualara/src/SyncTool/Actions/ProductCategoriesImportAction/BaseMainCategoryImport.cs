/*
 * Imports external categories as root product categories. Init loads the current user's financial
 * setup, and the base class matches source and destination records by Identifier. New, changed or
 * removed categories are sent to the product category service as create, update or disable
 * commands. Every create or update first runs FillTarget, which writes the financial setup's
 * default account numbers into the per-organizational-unit property record, so Init must run
 * before any persist call. Failures from the service are collected into OperationResult objects
 * rather than thrown.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.Core.Config;
using NLog;
using Logger = NLog.Logger;

namespace Qualara.SyncTool.Actions.ProductCategoriesImportAction
{
    public abstract class BaseMainCategoryImport : BaseCategoryImport
    {
        /// <summary>
        /// Filled by Init from the current user's organizational unit; FillTarget reads it for
        /// every account number, so it must be set before any create or update.
        /// </summary>
        private FinancialSetup _financialSetup;
        protected BaseMainCategoryImport(ModelController modelController, CategoriesImportOptions importOptions) : base(modelController, importOptions)
        {
        }

        protected override void Init()
        {
            base.Init();
            var financialSetupClient = AppContainer.Resolve<IFinancialSetupApiServiceClient>();
            var profileClient = AppContainer.Resolve<IUserApiServiceClient>();
            // The current user's organizational unit, not the import's OrganizationalUnitId
            // property, selects the financial setup whose defaults FillTarget later copies.
            var currentUser = profileClient.GetCurrentUser(new GetCurrentUserRequest()).UnwrapValue();
            _financialSetup = financialSetupClient.GetFinancialSetupByOrganizationUnit(new GetFinancialSetupByOrganizationUnitRequest()
            {
                OrganizationUnitId = currentUser.OrganizationalUnitId
            }).UnwrapGetResultValue();
        }

        /// <summary>
        /// The identifier set is not used: the whole list of root categories is fetched on each
        /// call, so matching happens only against top-level categories.
        /// </summary>
        protected override IList<ProductCategory> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            return AppContainer.Resolve<IProductCategoryApiServiceClient>()
                .GetRootProductCategories(new GetRootProductCategoriesRequest()).UnwrapValue().ToList();
        }

        protected override string GetDestinationIdentifier(ProductCategory dest)
        {
            return dest.Identifier;
        }

        protected override string GetSourceIdentifier(ExternalCategory src)
        {
            return src.Identifier;
        }

        /// <summary>
        /// Only Identifier and DisplayName are recorded here as modification info; account numbers
        /// are not compared.
        /// </summary>
        protected override void GetModificationInfo(ExternalCategory source, ProductCategory destination,
            CategoryModificationInfo baseModificationInfo)
        {
            baseModificationInfo.AddModificationInfo("Identifier", source.Identifier, destination.Identifier);
            baseModificationInfo.AddModificationInfo("DisplayName", source.DisplayName, destination.DisplayName);
        }

        protected void FillTarget(ExternalCategory source, ProductCategory destination)
        {
            // The lookup creates the record for this organizational unit when it is missing, and
            // gives it an empty Item when it exists without one, so categoryProps below is never
            // null.
            var orgProps = destination.OverridableProperties.FirstOrDefault(it => it.OrganizationalUnitId == OrganizationalUnitId);
            if (orgProps == null)
            {
                orgProps = new ProductCategoryPropsRecord() { OrganizationalUnitId = this.OrganizationalUnitId, Item = new ProductCategoryProps() };
                destination.OverridableProperties.Add(orgProps);
            }
            else if (orgProps.Item == null)
            {
                orgProps.Item = new();
            }

            var categoryProps = orgProps.Item;
            destination.Identifier = source.Identifier;
            destination.DisplayName = source.DisplayName;

            // Each account is overwritten with the setup's default, replacing any existing
            // per-unit value; for example a category already holding its own sales account gets
            // DefaultSalesAccountNumber.
            categoryProps.DiscountAccountNumber = _financialSetup.DefaultDiscountAccountNumber;
            categoryProps.SalesAccountNumber = _financialSetup.DefaultSalesAccountNumber;
            categoryProps.SalesAccountWithoutVatNumber = _financialSetup.DefaultSalesAccountWithoutVatNumber;
            categoryProps.CostOfSalesAccountNumber = _financialSetup.DefaultCostOfSalesAccountNumber;
            categoryProps.UsedSalesAccountNumber = _financialSetup.DefaultUsedSalesAccountNumber;
            categoryProps.SubstractionStockAccountNumber = _financialSetup.DefaultSubtractionStockAccountNumber;
            categoryProps.AdditionStockAccountNumber = _financialSetup.DefaultAdditionStockAccountNumber;
            // The used stock accounts reuse the same defaults as the regular subtraction and
            // addition stock accounts, so both pairs end up equal.
            categoryProps.UsedSubstractionStockAccountNumber = _financialSetup.DefaultSubtractionStockAccountNumber;
            categoryProps.UsedAdditionStockAccountNumber = _financialSetup.DefaultAdditionStockAccountNumber;
        }

        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalCategory> source)
        {
            var result = new Dictionary<string, OperationResult>();
            foreach (var item in source)
            {
                var opResult = new OperationResult();
                // Results are keyed by source Identifier; Dictionary.Add throws ArgumentException
                // if two source items share an identifier.
                result.Add(item.Identifier, opResult);
                ProductCategory destination = new();
                FillTarget(item, destination);

                var productCategoryClient = AppContainer.Resolve<IProductCategoryApiServiceClient>();
                // FillTarget has ensured a record for OrganizationalUnitId exists; Single throws
                // if the category holds more than one for that unit.
                var orgProps = destination.OverridableProperties.Single(it => it.OrganizationalUnitId == OrganizationalUnitId).Item;
                // The used stock account numbers filled by FillTarget are sent with the create
                // command.
                var command = new CreateProductCategoryCommand()
                {
                    Identifier = destination.Identifier,
                    DisplayName = destination.DisplayName,

                    SalesAccountNumber = orgProps.SalesAccountNumber,
                    SalesAccountWithoutVatNumber = orgProps.SalesAccountWithoutVatNumber,
                    CostOfSalesAccountNumber = orgProps.CostOfSalesAccountNumber,
                    DiscountAccountNumber = orgProps.DiscountAccountNumber,
                    SubstractionStockAccountNumber = orgProps.SubstractionStockAccountNumber,
                    AdditionStockAccountNumber = orgProps.AdditionStockAccountNumber,
                    UsedSalesAccountNumber = orgProps.UsedSalesAccountNumber,
                    UsedSubstractionStockAccountNumber = orgProps.UsedSubstractionStockAccountNumber,
                    UsedAdditionStockAccountNumber = orgProps.UsedAdditionStockAccountNumber,

                    IsEnabled = true
                };
                // The model updates are built with a modification info marked IsNew, since there
                // is no existing destination to compare against.
                AddModelUpdates(command.ModelUpdates, item, new CategoryModificationInfo() { IsNew = true });

                var newCategory = productCategoryClient.CreateProductCategory(command);

                // A failure is stored under this item's key and the loop continues with the next
                // item; a success leaves its OperationResult empty.
                if (newCategory.IsFailed)
                {
                    opResult.Add(newCategory.ErrorOrValue.Error);
                }
            }

            return result;
        }

        protected override OperationResult PersistUpdated(CategoryModificationInfo modificationInfo, ExternalCategory source, ProductCategory destination)
        {
            var opResult = new OperationResult();
            var productCategoryClient = AppContainer.Resolve<IProductCategoryApiServiceClient>();

            // FillTarget updates the in-memory destination, while the command sent below carries
            // only EntityId and the updates AddModelUpdates appends.
            FillTarget(source, destination);

            var command = new UpdateProductCategoryCommand()
            {
                EntityId = destination.Id,
            };

            //similar to destination update
            AddModelUpdates(command.ModelUpdates, source, modificationInfo);

            var result = productCategoryClient.UpdateProductCategory(command);

            if (result.IsFailed)
            {
                opResult.Add(result.ErrorOrValue.Error);
            }

            return opResult;
        }

        protected override OperationResult Delete(ProductCategory newEntity)
        {
            var opResult = new OperationResult();

            if (!newEntity.IsEnabled)
            {
                // the requested entity has already been deleted, return an empty operation result
                return opResult;
            }

            var productCategoryClient = AppContainer.Resolve<IProductCategoryApiServiceClient>();
            var command = new UpdateProductCategoryCommand()
            {
                EntityId = newEntity.Id,
            };

            // Removal is expressed as an update with a single DisableProductCategoryModelUpdate,
            // so the category is disabled rather than removed, and the IsEnabled check above keeps
            // repeated runs from re-sending it.
            command.ModelUpdates.Add(new DisableProductCategoryModelUpdate());
	        var result = productCategoryClient.UpdateProductCategory(command);

            if (result.IsFailed)
            {
                opResult.Add(result.ErrorOrValue.Error);
            }
            return opResult;
        }
    }
}
