using Qualara.Inventory.Web.ServiceClients;
using NLog;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.ProductCategoriesImportAction
{
  ///<inheritdoc></inheritdoc>
  public class ExternalCategory
  {
    ///<inheritdoc></inheritdoc>
    public int? AdditionStockAccountNumber;
    ///<inheritdoc></inheritdoc>
    public bool? AllowCustomNameForProduct;
    ///<inheritdoc></inheritdoc>
    public bool? AllowProductsInThisCategory;
    ///<inheritdoc></inheritdoc>
    public bool? AutoBookStock;
    ///<inheritdoc></inheritdoc>
    public bool? AutoUpdateCostPrice;
    ///<inheritdoc></inheritdoc>
    public int? CostOfSalesAccountNumber;
    ///<inheritdoc></inheritdoc>
    public int? DiscountAccountNumber;
    ///<inheritdoc></inheritdoc>
    public string DisplayName;
    ///<inheritdoc></inheritdoc>
    public string Identifier;
    ///<inheritdoc></inheritdoc>
    public int? InstanceTemplateId;
    ///<inheritdoc></inheritdoc>
    public bool? IsCustomerRequired;
    ///<inheritdoc></inheritdoc>
    public bool? IsFinancialAccountChangeAllowed;
    ///<inheritdoc></inheritdoc>
    public bool? IsPriceChangeAllowed;
    ///<inheritdoc></inheritdoc>
    public string ParentCategoryIdentifier;
    ///<inheritdoc></inheritdoc>
    public int? SalesAccountNumber;
    ///<inheritdoc></inheritdoc>
    public int? SalesAccountWithoutVatNumber;
    ///<inheritdoc></inheritdoc>
    public bool? ShouldBePurchasedWithoutVat;
    ///<inheritdoc></inheritdoc>
    public bool? ShouldBeSoldWithoutVat;
    ///<inheritdoc></inheritdoc>
    public int? SubstractionStockAccountNumber;
    ///<inheritdoc></inheritdoc>
    public bool StockAccountsGiven;
    ///<inheritdoc></inheritdoc>
    public bool? SupportComposedProducts;
    ///<inheritdoc></inheritdoc>
    public bool? SupportProductInstances;
    ///<inheritdoc></inheritdoc>
    public bool? SupportVariants;
    ///<inheritdoc></inheritdoc>
    public int? TemplateId;
    ///<inheritdoc></inheritdoc>
    public int? UsedAdditionStockAccountNumber;
    ///<inheritdoc></inheritdoc>
    public int? UsedCostOfSalesAccountNumber;
    ///<inheritdoc></inheritdoc>
    public int? ServiceSalesAccountNumber;
    ///<inheritdoc></inheritdoc>
    public int? ServiceSalesAccountWithoutVatNumber;
    ///<inheritdoc></inheritdoc>
    public int? UsedSalesAccountNumber;
    ///<inheritdoc></inheritdoc>
    public int? UsedSubstractionStockAccountNumber;
    ///<inheritdoc></inheritdoc>
    public int? VariantTemplateId;
  }
}
