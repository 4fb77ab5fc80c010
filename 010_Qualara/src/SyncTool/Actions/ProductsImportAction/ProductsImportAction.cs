/*
 * Defines the "Products" import action: which source columns, identifier columns and parameters a
 * products import accepts, and how one run turns the step settings into ProductImportOptions for
 * ProductsImport. The column list joins a fixed set with one "Attribute" + SystemName column for
 * each product attribute fetched from the API. ProcessInternal builds the options from the query,
 * the attribute mappings and the parameters, runs ProductsImport, and only then stamps the eBike
 * Connect import time when that flag is set. FetchDataStart sets IdentifierName, which
 * GetUiIdentifierFormatted later uses to find the identifier column of a row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.EBike;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    /// <summary>
    /// Holds the options and the ProductsImport of the current run in fields, so one instance runs
    /// one import at a time.
    /// </summary>
    public class ProductsImportAction : BaseImportAction
    {
        /// <summary>
        /// The value of each public constant equals its name. RemoveOtherSuppliers and
        /// SetEBikeConnectProductsImportedAt are used as parameter names both in GetParameters and
        /// when the values are read.
        /// </summary>
        public const string RemoveOtherSuppliers = nameof(RemoveOtherSuppliers);
        public const string Attributes = nameof(Attributes);
        public const string VariantAttributes = nameof(VariantAttributes);
        public const string InstancesSalesPrices = nameof(InstancesSalesPrices);
        public const string SetEBikeConnectProductsImportedAt = nameof(SetEBikeConnectProductsImportedAt);
        /// <summary>
        /// Destination columns that start with this prefix are attribute columns; ProcessInternal
        /// strips it to get the attribute SystemName, for example "AttributeColor" gives "Color".
        /// </summary>
        private const string AttributePrefix = "Attribute";
        /// <summary>
        /// Created anew at the start of each ProcessInternal and filled before it is passed to
        /// ProductsImport.
        /// </summary>
        private ProductImportOptions _options;
        private ProductsImport _productsImport;
        /// <summary>
        /// Starts empty and is replaced in full by each InitializeProductAttributes call.
        /// </summary>
        private IList<ProductAttribute> _productAttributes = new List<ProductAttribute>();

        public ProductsImportAction(ModelController modelController) : base("Identifier", modelController)
        {
        }

        public override string ActionName => "Products";

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionProducts;
        }

        protected override List<string> GetIdentifierColumns()
        {
            return new[] { "Identifier", "VariantIdentifier" }.ToList();
        }

        /// <summary>
        /// Fetches the product attributes from the API on every call before building the list, so
        /// newly created attributes show up as columns without a restart.
        /// </summary>
        protected override List<string> GetNonIdentifierColumns()
        {
            InitializeProductAttributes();

            var fixedColumnList = new[]
            {
                "DisplayName",
                "ProductOrVariantBarCode",
                "VariantIdentifierOrBarCode",
                "VariantDisplayName",
                "SalesPrice",
                "SalesPriceExclVat",
                "DiscountCode",
                "VariantSalesPrice",
                "CostPrice",
                "VariantCostPrice",
                "Description",
                "CategoryIdentifier",
                "Location",
                "CurrentPriceType",
                "CurrentOrdinalPriceType",
                "ManageStock",
                "WebProductBackorderHandling",
                "BarCode",
                "BarCode2",
                "BarCode3",
                "VariantBarCode",
                "VariantBarCode2",
                "VariantBarCode3",
                "IsPhasedOut",
                "PhasedOutReplaceNumber",
                "ProductKind",
                "StockCount",
                "WeightInGrams",
                "Width",
                "Length",
                "Height",
                "IsEnabled",
                "IncludedInSearch",
                "IsFractionalQuantityAllowed",
                "SupportProductInstances",
                "PrimaryImageUrl",
                "ImageUrl1",
                "ImageUrl2",
                "ImageUrl3",
                "ImageUrl4",
                "ImageUrl5",
                "ImageUrl6",
                "ImageUrl7",
                "ImageUrl8",
                "ImageUrl9",
                "ImageUrl10",
                "ImageUrl11",
                "ImageUrl12",
                "PrimaryImageDescription",
                "ImageDescription1",
                "ImageDescription2",
                "ImageDescription3",
                "ImageDescription4",
                "ImageDescription5",
                "ImageDescription6",
                "ImageDescription7",
                "ImageDescription8",
                "ImageDescription9",
                "ImageDescription10",
                "ImageDescription11",
                "ImageDescription12",
                "UsePurchaseQuantitySettings",
                "MinQuantity",
                "MaxQuantity",
                "VariantPrimaryImageUrl",
                "VariantImageUrl1",
                "VariantImageUrl2",
                "VariantImageUrl3",
                "VariantImageUrl4",
                "VariantImageUrl5",
                "VariantImageUrl6",
                "VariantImageUrl7",
                "VariantImageUrl8",
                "VariantImageUrl9",
                "VariantImageUrl10",
                "VariantImageUrl11",
                "VariantImageUrl12",
                "VariantPrimaryImageDescription",
                "VariantImageDescription1",
                "VariantImageDescription2",
                "VariantImageDescription3",
                "VariantImageDescription4",
                "VariantImageDescription5",
                "VariantImageDescription6",
                "VariantImageDescription7",
                "VariantImageDescription8",
                "VariantImageDescription9",
                "VariantImageDescription10",
                "VariantImageDescription11",
                "VariantImageDescription12",
                "Ean",
                "SupplierIdentifier",
                "SupplierProductIdentifier",
                "SupplierProductIsMain",
                "SupplierCostPrice",
                "ManufactorIdentifier",
                "StockDate",
                "WebDisplayName",
                "WebShortDescription",
                "WebLongDescription",
                "SearchTag1",
                "SearchTag2",
                "SearchTag3",
                "SearchTag4",
                "SearchTag5",
                "SearchTag6",
                "NewIdentifier",
                "MergeToIdentifier",
                "WebShopCategory1",
                "WebShopCategory2",
                "WebShopCategory3",
                "WebShopCategory4",
                "WebShopCategory5",
                "WebShopCategory6"
            };
            // Example: attributes with SystemName "Color" and "Size" add the columns
            // "AttributeColor" and "AttributeSize".
            var attributeColumnList = _productAttributes.ToList(pa => AttributePrefix + pa.SystemName);
            // Union drops duplicates, so an attribute column whose name equals a fixed column
            // appears only once.
            return fixedColumnList.Union(attributeColumnList).ToList();
        }

        /// <summary>
        /// The cast throws if AppContainer is not an IQualaraAppContainer, and UnwrapValue is
        /// trusted to give the attribute list that replaces the current one.
        /// </summary>
        private void InitializeProductAttributes()
        {
            var gpaResult =
                ((IQualaraAppContainer)AppContainer)
                    .Resolve<IProductAttributeApiServiceClient>()
                    .GetProductAttributes(new GetProductAttributesRequest())
                    .UnwrapValue();
            _productAttributes = gpaResult;
        }
        /// <summary>
        /// Every column that GetColumns returns except "Identifier" may be set to allow updates.
        /// </summary>
        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            return GetColumns().Except(new List<string> { "Identifier" }).ToList();
        }

        /// <summary>
        /// The defaults are strings that ProcessInternal parses later. The eBike parameter is
        /// offered only when the active step already stores it or the tenant has an eBike Connect
        /// connection.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            var originalParameters = base.GetParameters();
            var additionalParameters = new List<ParameterInfo>
            {
                new ParameterInfo { ParameterName = "DeleteExistingImages", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "PriceTypes", ParameterValue = null },
                new ParameterInfo { ParameterName = "MakeIntervalPricesApplicable", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "KeepExistingSearchTags", ParameterValue = "true" },
                new ParameterInfo { ParameterName = "ImageFolder", ParameterValue = null },
                new ParameterInfo { ParameterName = "OnlyProcessForSupplierIdentifier", ParameterValue = null },
                new ParameterInfo { ParameterName = "ImageNoSeparator", ParameterValue = null },
                new ParameterInfo { ParameterName = "AllowToMergeProducts", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "PreferMatchOnSupplierProduct", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "AllowAddBarCodes", ParameterValue = "true" },
                new ParameterInfo { ParameterName = "AllowCreateCatalogValues", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "AllowUpdateBarCodes", ParameterValue = "true" },
                new ParameterInfo { ParameterName = "RoundSalesPriceUpToNearestInteger", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "AllowRemoveBarCodes", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "IsDelete", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "IsDeactivate", ParameterValue = "false" },
                new ParameterInfo { ParameterName = RemoveOtherSuppliers, ParameterValue = "false" },
                new ParameterInfo { ParameterName = "AllowChangeVariant", ParameterValue = "true" },
                new ParameterInfo { ParameterName = "Template", ParameterValue = null },
                new ParameterInfo { ParameterName = "VariantTemplate", ParameterValue = null },
                new ParameterInfo { ParameterName = "InstanceTemplate", ParameterValue = null },
                new ParameterInfo { ParameterName = "TreatProductCreationErrorAsWarning", ParameterValue = null },
                new ParameterInfo { ParameterName = "CategoryMapping", ParameterValue = null },
                new ParameterInfo { ParameterName = "DefaultCategory", ParameterValue = null },
                new ParameterInfo { ParameterName = "SkipProductsUpdatedAfterDateTime", ParameterValue = null },
                new ParameterInfo { ParameterName = "SearchTagTypeSystemName", ParameterValue = null },
                new ParameterInfo { ParameterName = "StockDraft", ParameterValue = null },
                new ParameterInfo { ParameterName = "ResetStockCountForNotCountedSinceXDays", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "AutoUpdateInstanceSalesPriceToNewProductSalesPrice", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "AutoUpdateInstanceSalesPriceOnlyIfInstancePriceMatchPreviousBasePrice", ParameterValue = "false" },
                new ParameterInfo { ParameterName = BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules, ParameterValue = "false", ParameterType = ParameterType.Boolean },
                new ParameterInfo { ParameterName = "PersistParallelism", ParameterValue = 8.ToString() },
            };

            // Checking the stored step parameters first keeps an existing setting visible even
            // when the tenant has no connection; the connection check only runs when the step
            // lacks the parameter.
            if (Settings?.ActiveStepSettings?.Parameters.Any(p => p.ParameterName == SetEBikeConnectProductsImportedAt) == true
                || CreateEBikeConnectConnectionUpdater().HasConnectionInTenant())
            {
                additionalParameters.Add(
                    new ParameterInfo
                    {
                        ParameterName = SetEBikeConnectProductsImportedAt,
                        ParameterValue = "false",
                        ParameterType = ParameterType.Boolean,
                    });
            }

            return originalParameters.Union(additionalParameters).ToList();
        }

        /// <summary>
        /// Offers CalculatedCostPriceBasedOnDiscountCodes as a source column that is computed
        /// rather than read from the input.
        /// </summary>
        public override IReadOnlyList<string> GetCalculatedSourceColumns()
        {
            return new[] { "CalculatedCostPriceBasedOnDiscountCodes" };
        }

        /// <summary>
        /// Reports SalesPrice as indirectly mapped only when SalesPriceExclVat is mapped from the
        /// source and SalesPrice is not. Example: only SalesPriceExclVat mapped gives
        /// ["SalesPrice"]; both mapped, neither mapped, or no active step mapping gives an empty
        /// list.
        /// </summary>
        public override List<string> GetIndirectlyMappedColumns()
        {
            var mappingByDestinationColumn = Model.Settings.ActiveStepSettings?.DestinationSourceMappingByDestinationColumn;

            if (mappingByDestinationColumn is null)
                return new List<string>();

            var isSalesPriceExclVatMappedFromSource =
                mappingByDestinationColumn.TryGetValue(nameof(ExternalProduct.SalesPriceExclVat), out var salesPriceExclVatMapping)
                && salesPriceExclVatMapping!.IsMappedToSource();

            var isSalesPriceMappedFromSource =
                mappingByDestinationColumn.TryGetValue(nameof(ExternalProduct.SalesPrice), out var salesPriceMapping)
                && salesPriceMapping!.IsMappedToSource();

            if (!isSalesPriceExclVatMappedFromSource || isSalesPriceMappedFromSource)
                return new List<string>();

            return [nameof(ExternalProduct.SalesPrice)];
        }

        private EBikeConnectConnectionUpdater CreateEBikeConnectConnectionUpdater()
        {
            return new EBikeConnectConnectionUpdater(AppContainer, ActiveSessionInfo, Model.Logger);
        }

        /// <summary>
        /// When ProductOrVariantBarCode is mapped from the source, rows are keyed by that barcode
        /// column; otherwise they are keyed by Identifier. The choice is made again on each fetch.
        /// </summary>
        public override void FetchDataStart()
        {
            base.FetchDataStart();
            if (Model.Settings.ActiveStepSettings.DestinationSourceMappingByDestinationColumn.TryGetValue(
                    "ProductOrVariantBarCode", out var barCodeMapping) && barCodeMapping.IsMappedToSource())
            {
                IdentifierName = "ProductOrVariantBarCode";
            }
            else
            {
                IdentifierName = "Identifier";
            }
        }

        /// <summary>
        /// The order matters. The options exist before base.ProcessInternal runs. Attributes are
        /// then refreshed so the mappings resolve against current ids. UpdateOptionsFromParameters
        /// runs before the switch, so a parameter handled in the switch is applied after it.
        /// ProductsImport is built only once the options are complete.
        /// </summary>
        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            var stepSettings = Model.Settings.ActiveStepSettings;
            ProductsUtils.ApplyStepValidationRule(stepSettings);

            var query = stepSettings.Query;

            _options = new ProductImportOptions
            {
                Query = query,
            };

            base.ProcessInternal(cancellationToken);

            InitializeProductAttributes();

            // Only attribute columns mapped from the source that match a known attribute are used:
            // each gets its AttributeId set on the mapping, and its AllowUpdate flag is recorded
            // in the options.
            foreach (var destinationSourceMapping in stepSettings.DestinationSourceMappings)
            {
                if (!destinationSourceMapping.DestinationColumn.StartsWith(AttributePrefix))
                    continue;

                if (!destinationSourceMapping.IsMappedToSource())
                    continue;

                var attributeName = destinationSourceMapping.DestinationColumn.Replace(AttributePrefix, "");
                // SingleOrDefault throws if two attributes share a SystemName; a name with no
                // match is skipped.
                var productAttribute = _productAttributes.SingleOrDefault(pa => pa.SystemName == attributeName);

                if (productAttribute == null)
                    continue;

                destinationSourceMapping.AttributeId = productAttribute.Id;
                _options.ProductAttributeAllowUpdate.Add(productAttribute, destinationSourceMapping.AllowUpdate);
            }

            UpdateOptionsFromParameters(stepSettings, _options);

            // Parameter names without a case are ignored. Boolean options go through
            // GetBooleanParameterValue, while string options are copied as given, null included.
            foreach (var parameter in stepSettings.Parameters)
            {
                switch (parameter.ParameterName)
                {
                    case "DeleteExistingImages":
                        _options.DeleteExistingImages = GetBooleanParameterValue(parameter);
                        break;
                    case "RoundSalesPriceUpToNearestInteger":
                        _options.RoundSalesPriceUpToNearestInteger = GetBooleanParameterValue(parameter);
                        break;
                    case "MakeIntervalPricesApplicable":
                        _options.MakeIntervalPricesApplicable = GetBooleanParameterValue(parameter);
                        break;
                    case "KeepExistingSearchTags":
                        _options.KeepExistingSearchTags = GetBooleanParameterValue(parameter);
                        break;
                    case "ImageFolder":
                        _options.ImageFolder = parameter.ParameterValue;
                        break;
                    case "ImageNoSeparator":
                        _options.ImageNoSeparator = parameter.ParameterValue;
                        break;
                    case "AllowToMergeProducts":
                        _options.AllowToMergeProducts = GetBooleanParameterValue(parameter);
                        break;
                    case "PreferMatchOnSupplierProduct":
                        _options.PreferMatchOnSupplierProduct = GetBooleanParameterValue(parameter);
                        break;
                    case "AllowAddBarCodes":
                        _options.AllowAddBarCodes = GetBooleanParameterValue(parameter);
                        break;
                    case "AllowUpdateBarCodes":
                        _options.AllowUpdateBarCodes = GetBooleanParameterValue(parameter);
                        break;
                    case "AllowRemoveBarCodes":
                        _options.AllowRemoveBarCodes = GetBooleanParameterValue(parameter);
                        break;
                    case "TreatProductCreationErrorAsWarning":
                        _options.TreatProductCreationErrorAsWarning = GetBooleanParameterValue(parameter);
                        break;
                    case "AllowChangeVariant":
                        _options.AllowChangeVariant = GetBooleanParameterValue(parameter);
                        break;
                    case "AllowCreateCatalogValues":
                        _options.AllowCreateCatalogValues = GetBooleanParameterValue(parameter);
                        break;
                    case "PriceTypes":
                        _options.PriceTypes = parameter.ParameterValue;
                        break;
                    case "WebShopName":
                        _options.WebShopName = parameter.ParameterValue;
                        break;
                    case RemoveOtherSuppliers:
                        _options.RemoveOtherSuppliers = GetBooleanParameterValue(parameter);
                        break;
                    case "IsDelete":
                        _options.IsDelete = GetBooleanParameterValue(parameter);
                        break;
                    case "IsDeactivate":
                        _options.IsDeactivate = GetBooleanParameterValue(parameter);
                        break;
                    case "Template":
                        _options.Template = parameter.ParameterValue;
                        break;
                    case "VariantTemplate":
                        _options.VariantTemplate = parameter.ParameterValue;
                        break;
                    case "InstanceTemplate":
                        _options.InstanceTemplate = parameter.ParameterValue;
                        break;
                    case "CategoryMapping":
                        _options.CategoryMapping = parameter.ParameterValue;
                        break;
                    case "DefaultCategory":
                        _options.DefaultCategory = parameter.ParameterValue;
                        break;
                    case "SkipProductsUpdatedAfterDateTime":
                        _options.SkipProductsUpdatedAfterDateTime = parameter.ParameterValue;
                        break;
                    case "SearchTagTypeSystemName":
                        _options.SearchTagTypeSystemName = parameter.ParameterValue;
                        break;
                    case "StockDraft":
                        _options.StockDraft = parameter.ParameterValue;
                        break;
                    // Handled here although GetParameters offers no default for it.
                    case "ClearDraftBeforeProcessing":
                        _options.ClearDraftBeforeProcessing = GetBooleanParameterValue(parameter);
                        break;
                    case "ResetStockCountForNotCountedSinceXDays":
                        _options.ResetStockCountForNotCountedSinceXDays = GetIntegerOrNullParameterValue(parameter);
                        break;
                    case "AutoUpdateInstanceSalesPriceToNewProductSalesPrice":
                        _options.AutoUpdateInstanceSalesPriceToNewProductSalesPrice = GetBooleanParameterValue(parameter);
                        break;
                    case "AutoUpdateInstanceSalesPriceOnlyIfInstancePriceMatchPreviousBasePrice":
                        _options.AutoUpdateInstanceSalesPriceOnlyIfInstancePriceMatchPreviousBasePrice = GetBooleanParameterValue(parameter);
                        break;
                    case "PersistParallelism":
                        // A missing value becomes 8, then the value is clamped to the range 1..8;
                        // for example 20 becomes 8 and 0 becomes 1.
                        _options.PersistParallelism = Math.Clamp(
                            GetIntegerOrNullParameterValue(parameter) ?? 8,
                            1,
                            8);
                        break;
                }
            }

            // The import is given _modelController and the finished options, and Process runs it.
            _productsImport = new ProductsImport(_modelController, _options);
            _productsImport.Process();

            // The stamp is set only after Process returns, so an import that throws leaves it
            // unchanged.
            if (stepSettings.GetBooleanParameterValue(SetEBikeConnectProductsImportedAt))
            {
                CreateEBikeConnectConnectionUpdater().SetProductsImportedAt();
            }
        }
        
        public override string GetUiIdentifierFormatted(DataRow dataRow)
        {
            // IdentifierName is the column chosen in FetchDataStart, so this follows the barcode
            // keying when it is active.
            var colIdx = Model.ColumnNameToIndexDictionary.ContainsKey(IdentifierName) ?
                Model.ColumnNameToIndexDictionary[IdentifierName] : -1;
            var identifier = colIdx >= 0
                ? ProductsUtils.FixNotValidIdentifierChars(dataRow[colIdx].ToString())
                : null;
            var variantColIdx = Model.ColumnNameToIndexDictionary.ContainsKey("VariantIdentifier") ?
                Model.ColumnNameToIndexDictionary["VariantIdentifier"] : -1;
            var variantColBarcodeIdx = Model.ColumnNameToIndexDictionary.ContainsKey("VariantIdentifierOrBarCode") ?
                Model.ColumnNameToIndexDictionary["VariantIdentifierOrBarCode"] : -1;
            string variantIdentifier = variantColIdx >= 0
                ? ProductsUtils.FixNotValidIdentifierChars(dataRow[variantColIdx].ToString())
                : null;
            // Falls back to VariantIdentifierOrBarCode only when VariantIdentifier is missing or
            // empty. That fallback value is not passed through FixNotValidIdentifierChars.
            string variantIdentifier2 = !string.IsNullOrEmpty(variantIdentifier) ? variantIdentifier : variantColBarcodeIdx >= 0 ? dataRow[variantColBarcodeIdx].ToString() : null;
            var variantSuffix = !string.IsNullOrEmpty(variantIdentifier2)
                ? "@" + variantIdentifier2.ToUpper().Trim()
                : "";
            return identifier + variantSuffix;
        }
        
    }
}
