/*
 * Defines the product category import step. It names the source columns the step recognizes and
 * the default parameters offered for it. At run time it turns the active step's query and
 * parameters into CategoriesImportOptions and runs a CategoryImport with them. The Identifier
 * column name is passed to the base constructor. ProcessInternal runs the base step first and then
 * reads Model.Settings.ActiveStepSettings, so those settings must be set before a run.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.Extensions;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Threading;
using ParameterInfo = Qualara.SyncTool.Sync.BaseClasses.ParameterInfo;

namespace Qualara.SyncTool.Actions.ProductCategoriesImportAction
{
  ///<inheritdoc></inheritdoc>
  public class ProductCategoriesImportAction : BaseImportAction
  {
    ///<inheritdoc></inheritdoc>
    public override string ActionName { get; } = "Product categories";

    ///<inheritdoc></inheritdoc>
    public const string Template = "Template";
    ///<inheritdoc></inheritdoc>
    public const string VariantTemplate = "VariantTemplate";
    ///<inheritdoc></inheritdoc>
    public const string InstanceTemplate = "InstanceTemplate";
    ///<inheritdoc></inheritdoc>
    public const string Identifier = "Identifier";
    ///<inheritdoc></inheritdoc>
    public const string DisplayName = "DisplayName";
    ///<inheritdoc></inheritdoc>
    public const string SalesAccountNumber = "SalesAccountNumber";
    ///<inheritdoc></inheritdoc>
    public const string UsedSalesAccountNumber = "UsedSalesAccountNumber";
    ///<inheritdoc></inheritdoc>
    public const string CostOfSalesAccountNumber = "CostOfSalesAccountNumber";
    ///<inheritdoc></inheritdoc>
    public const string UsedCostOfSalesAccountNumber = "UsedCostOfSalesAccountNumber";
    ///<inheritdoc></inheritdoc>
    public const string ServiceSalesAccountNumber = "ServiceSalesAccountNumber";
    ///<inheritdoc></inheritdoc>
    public const string ServiceSalesAccountWithoutVatNumber = "ServiceSalesAccountWithoutVatNumber";
    ///<inheritdoc></inheritdoc>
    public const string AutoBookStock = "AutoBookStock";
    ///<inheritdoc></inheritdoc>
    public const string SupportVariants = "SupportVariants";
    ///<inheritdoc></inheritdoc>
    public const string SupportProductInstances = "SupportProductInstances";
    ///<inheritdoc></inheritdoc>
    public const string SupportComposedProducts = "SupportComposedProducts";
    ///<inheritdoc></inheritdoc>
    public const string DiscountAccountNumber = "DiscountAccountNumber";
    ///<inheritdoc></inheritdoc>
    public const string SubstractionStockAccountNumber = "SubstractionStockAccountNumber";
    ///<inheritdoc></inheritdoc>
    public const string UsedAdditionStockAccountNumber = "UsedAdditionStockAccountNumber";
    ///<inheritdoc></inheritdoc>
    public const string AdditionStockAccountNumber = "AdditionStockAccountNumber";
    ///<inheritdoc></inheritdoc>
    public const string UsedSubstractionStockAccountNumber = "UsedSubstractionStockAccountNumber";

    ///<inheritdoc></inheritdoc>
    public const string ParentCategoryIdentifier = "ParentCategoryIdentifier";
    ///<inheritdoc></inheritdoc>
    public const string AllowProductsInThisCategory = "AllowProductsInThisCategory";
    ///<inheritdoc></inheritdoc>
    public const string AllowCustomNameForProduct = "AllowCustomNameForProduct";
    ///<inheritdoc></inheritdoc>
    public const string IsPriceChangeAllowed = "IsPriceChangeAllowed";
    ///<inheritdoc></inheritdoc>
    public const string ShouldBeSoldWithoutVat = "ShouldBeSoldWithoutVat";
    ///<inheritdoc></inheritdoc>
    public const string ShouldBePurchasedWithoutVat = "ShouldBePurchasedWithoutVat";
    ///<inheritdoc></inheritdoc>
    public const string AutoUpdateCostPrice = "AutoUpdateCostPrice";
    ///<inheritdoc></inheritdoc>
    public const string SalesAccountWithoutVatNumber = "SalesAccountWithoutVatNumber";
    ///<inheritdoc></inheritdoc>
    public const string IsCustomerRequired = "IsCustomerRequired";
    ///<inheritdoc></inheritdoc>
    public const string IsFinancialAccountChangeAllowed = "IsFinancialAccountChangeAllowed";

    ///<inheritdoc></inheritdoc>
    public ProductCategoriesImportAction(ModelController modelController) : base(Identifier, modelController)
    { }

    ///<inheritdoc></inheritdoc>
    public override string GetLocalizedActionName()
    {
      // The shown name comes from localized resources, while ActionName stays a fixed string.
      return Resource.ActionProductCategories;
    }

    ///<inheritdoc></inheritdoc>
    protected override List<string> GetNonIdentifierColumns()
    {
      // Builds the list from the string constants above, in this order. ExternalCategory fields
      // with no matching constant, such as StockAccountsGiven, have no column here.
      return new[] { Identifier, DisplayName, SalesAccountNumber, SalesAccountWithoutVatNumber, UsedSalesAccountNumber, DiscountAccountNumber, SubstractionStockAccountNumber, AdditionStockAccountNumber, UsedSubstractionStockAccountNumber,
        UsedAdditionStockAccountNumber, CostOfSalesAccountNumber, UsedCostOfSalesAccountNumber, ServiceSalesAccountNumber, ServiceSalesAccountWithoutVatNumber, AutoBookStock, AutoUpdateCostPrice, Template, 
        VariantTemplate, InstanceTemplate,
        SupportVariants, SupportComposedProducts, SupportProductInstances,ParentCategoryIdentifier, AllowProductsInThisCategory, IsCustomerRequired,AllowCustomNameForProduct, IsPriceChangeAllowed, ShouldBeSoldWithoutVat, ShouldBePurchasedWithoutVat,
        IsFinancialAccountChangeAllowed }.ToList();
    }

    ///<inheritdoc></inheritdoc>
    public override List<string> GetColumnsThatSupportAllowUpdate()
    {
      // Filters GetColumns by value, so every entry equal to Identifier is dropped and all other
      // columns are reported as updatable.
      return GetColumns().Where(col => col != Identifier).ToList();
    }

    /// <summary>
    /// Default parameters, with all values stored as text. ProcessInternal recognizes exactly these
    /// four names, so renaming one here without also changing the switch below makes it silently
    /// ignored.
    /// </summary>
    public override List<ParameterInfo> GetParameters()
    {
      return new[]
        {
          new ParameterInfo
          {
            // The boolean flags are kept as strings and parsed later by GetBooleanParameterValue.
            // ProductTemplate is used as plain text.
            ParameterName = "AllowCreate",
            ParameterValue = "true"
          },
          new ParameterInfo
          {
            ParameterName = "AllowUpdate",
            ParameterValue = "true"
          },
          new ParameterInfo
          {
            ParameterName = "ForceOneToOneImportOfStockAccounts",
            ParameterValue = "true"
          },
          new ParameterInfo
          {
            ParameterName = "ProductTemplate",
            ParameterValue = "VareSkabelon"
          }
        }
        .ToList();
    }

    /// <summary>
    /// Builds the import options from the active step settings and runs the category import
    /// synchronously.
    /// </summary>
    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
      // The base step runs before any options are read. The cancellation token is passed only to
      // this call and not to CategoryImport.
      base.ProcessInternal(cancellationToken);
      var stepSetting = Model.Settings.ActiveStepSettings;
      var query = stepSetting.Query;

      // The query is copied straight from the step settings. Any flag that no parameter sets keeps
      // whatever default CategoriesImportOptions gives it.
      var categoriesImportOptions = new CategoriesImportOptions
      {
        Query = query
      };
      foreach (var parameter in stepSetting.Parameters)
      {
        // Names are matched exactly and case-sensitively. If a name appears twice, the later entry
        // overwrites the earlier one, so the last value wins.
        switch (parameter.ParameterName)
        {
          case "AllowCreate":
            categoriesImportOptions.AllowCreate = GetBooleanParameterValue(parameter);
            break;

          case "AllowUpdate":
            categoriesImportOptions.AllowUpdate = GetBooleanParameterValue(parameter);
            break;

          case "ForceOneToOneImportOfStockAccounts":
            categoriesImportOptions.ForceOneToOneImportOfStockAccounts = GetBooleanParameterValue(parameter);
            break;

          case "ProductTemplate":
            // Unlike the flags, this value is copied as raw text. With the defaults from
            // GetParameters it would be "VareSkabelon".
            categoriesImportOptions.ProductTemplate = parameter.ParameterValue;
            break;

          // Unknown parameter names are ignored, and no error is raised.
          default:
            break;
        }
      }

      // Uses the inherited _modelController rather than Model, and passes the options built above.
      var categoryImport = new CategoryImport(_modelController, categoriesImportOptions);
      // Called without a cancellation token, so the token given to ProcessInternal does not reach
      // this import.
      categoryImport.Process();
    }
  }
}
