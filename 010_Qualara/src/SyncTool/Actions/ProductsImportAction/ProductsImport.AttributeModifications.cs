using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    /// <summary>
    /// this class is a "fork" of the BaseEntityImportV2. The reason for the fork was that we can not extend BaseEntityImportV2 because the writing-out
    /// is different for products (this class uses webClient.ProductVariants.ModifyAsync and webClient.Products.ModifyAsync)
    /// 
    /// Products and product-attributes are often created by merchants for other sources like Zeek. In these sources product-attrubute values may not be stored like 
    /// "textbox type" but instead like "options". In case the destination is a textbox attribute we need to convert the options-value into the associated textbox-option.
    /// <warning>The code is very long winded because products have a lot of import settings-. This is because we also import products that are not yet linked to a category</warning>
    /// <para><c>
    /// Example>
    /// source attribute is of type options and has values
    /// .40
    /// 60 --> the destination product attribute expects a value of "50"
    /// destination attribute is of type textbox or long text
    /// test-value for matching = "50"
    /// </c></para>    
    /// </summary>
    /// <example>
    /// source attribute is of type options and has values .40/60. the destination product attribute expects a value of "50".
    /// destination attribute is of type textbox, numeric or long text.
    /// test-value for matching = "50".
    /// 
    /// </example>
    public partial class ProductsImport : BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions>
    {
        #region image creation methods

        /// <summary>
        /// The primary images' filenames should end with the image-separator-character followed with 1
        /// imageSeparator default value = "."
        /// 
        /// Example (image separator is '.') :
        /// 1234.1.jpg will be the first image (primary)
        /// 1234.2.jpg will be the 2nd image
        /// 1234.1.2.jpg will be the 2nd image. 
        /// 
        /// </summary>
        private void AddImageModificationInfo(ExternalProduct source, ProductModifications productModifications, DestinationProductExtendend destination)
        {
            // Collect the media item ids of the existing images so modifications can reference them by ID.
            var productSpecificImages = (destination.ProductVariant != null
                            ? destination.ProductVariant.ProductImages
                            : destination.ProductPageEntry.Product.ProductImages)
                .ToList(pi => pi.MediaItemId).ToList();

            // ProductImages rows whose Id is used as ProductSpecificImageIdsToBeRemoved (Filter.ProductImageIds).
            var productSpecificImagesEntityIds = (destination.ProductVariant?.ProductImages
                   ?? destination.ProductPageEntry.Product?.ProductImages)
               .ToList(pi => pi.Id).ToList();

            // ImagesToBeRemoved takes the media item ids, while ProductImagesToBeRemoved below
            // takes the ProductImages row ids. Both are filled only under the same option, so they
            // stay in step.
            if (_importOptions.DeleteExistingImages)
                productModifications.ImagesToBeRemoved.AddRange(productSpecificImages);

            if (_importOptions.DeleteExistingImages)
                productModifications.ProductImagesToBeRemoved.AddRange(productSpecificImagesEntityIds);

            var extensions = new string[] { ".jpg", ".jpeg", ".gif", ".tif" };
            var destinationImages = new List<MediaItem>();
            var variantExists = destination.ProductVariant != null;

            // When existing images are deleted, destinationImages stays empty. Every image slot
            // then gets a null destination name, so each source image is compared as new.
            if (!_importOptions.DeleteExistingImages) // If we are deleting Images, the destination images will be empty. If we are not deleting them, then we need to get the variant as part of the destinationImages.
            {
                if (variantExists)
                {
                    destinationImages = _variantMediaItems.TryGetValue(destination.ProductVariant.Id, out List<MediaItem> mediaItems) ? mediaItems : new List<MediaItem>();
                }
                else
                {
                    destinationImages = _productMediaItems.TryGetValue(destination.ProductPageEntry.Product.Id, out List<MediaItem> mediaItems) ? mediaItems : new List<MediaItem>();
                }
            }

            foreach (var ext in extensions)
            {
                // The identifier, the separator and the extension are matched literally. The name
                // must start with the identifier, at the start or after a path separator, and end
                // with the extension; "[0-9]*" also allows no digits. With separator "." and
                // identifier 1234, "img/1234.2.jpg" matches, while "991234.2.jpg" does not.
                var fileNameMatcher = $@"(^|[\\/]){Regex.Escape($"{GetSourceIdentifier(source)}")}{Regex.Escape($"{_importOptions.ImageNoSeparator}")}[0-9]*{Regex.Escape(ext)}$";
                var sourceImages = _allFiles.Where(file => Regex.IsMatch(file, fileNameMatcher, RegexOptions.IgnoreCase)).ToList();

                // This runs once per extension, even when nothing matched for that extension.
                // Matches from later extensions are passed in after those of earlier ones.
                AssignImageUrls(sourceImages, source, variantExists);

            }

            // A variant reads the "Variant"-prefixed image properties of the source; a product
            // page entry reads the unprefixed ones.
            var prefix = variantExists? "Variant" : "";

            foreach (var propertyAndModificationInfoKey in new Dictionary<string, string>
                                                    {
                                                        { prefix + "PrimaryImageUrl", prefix + "PrimaryImageUrl" }
                                                        , { prefix + "ImageUrl1", prefix + "ImageUrl1" }
                                                        , { prefix + "ImageUrl2", prefix + "ImageUrl2" }
                                                        , { prefix + "ImageUrl3", prefix + "ImageUrl3" }
                                                        , { prefix + "ImageUrl4", prefix + "ImageUrl4" }
                                                        , { prefix + "ImageUrl5", prefix + "ImageUrl5" }
                                                        , { prefix + "ImageUrl6", prefix + "ImageUrl6" }
                                                        , { prefix + "ImageUrl7", prefix + "ImageUrl7" }
                                                        , { prefix + "ImageUrl8", prefix + "ImageUrl8" }
                                                        , { prefix + "ImageUrl9", prefix + "ImageUrl9" }
                                                        , { prefix + "ImageUrl10", prefix + "ImageUrl10" }
                                                        , { prefix + "ImageUrl11", prefix + "ImageUrl11" }
                                                        , { prefix + "ImageUrl12", prefix + "ImageUrl12" }
                                                    })
            {
                // Property names are resolved by reflection, so each name in the list must exist
                // on ExternalProduct. A missing one throws and stops the whole product.
                var prop = source.GetType().GetProperty(propertyAndModificationInfoKey.Key);
                if (prop == null)
                    throw new Exception("Could not resolve property " + propertyAndModificationInfoKey.Key);

                GetSourceAndDestinationFileNames(prop.GetValue(source) as string,
                                                                    destinationImages,
                                                                    out string sourceImageFileName,
                                                                    out string destinationImageFileName);

                // Image slots are recorded with isModification true, while attribute values below
                // use false.
                productModifications.AddModificationInfo(propertyAndModificationInfoKey.Value, sourceImageFileName, destinationImageFileName,  includeInComparison: true, isModification: true);
            }
        }

        /// <summary>
        /// The Alter Ego reference is 14 years old. It could be the filename of the image in the source file is equal to the filename of the image in AE, but it
        /// wasnt read, and it downloaded all the files again. This method resolved that issue. It gets the filename from the url. 
        /// It is very unexpected for us that Alter Ego does not return a carriage return in the I1/I2/I3 file if the other images do not exist
        /// </summary>
        /// <param name="sourceValue">The value of the xml tag</param>
        /// <param name="destinationImages">The other Images returned from the database</param>
        /// <param name="sourceImageFileName">Returns the filename from the source</param>
        /// <param name="destinationImageFileName">Returns the filename from Misavia</param>
        private void GetSourceAndDestinationFileNames(string sourceValue, IEnumerable<MediaItem> destinationImages, out string sourceImageFileName,
            out string destinationImageFileName)
        {
            var srcImageFileName = GetImageFileNameFromUrl(sourceValue);
            // A destination name is returned only when a media item has exactly this file name,
            // compared case-sensitively. Otherwise it is null, so the slot is compared against no
            // existing image.
            destinationImageFileName = srcImageFileName != null ? destinationImages.FirstOrDefault(di => di.FileName.Equals(srcImageFileName))?.FileName : null;
            sourceImageFileName = srcImageFileName;
        }

        /// <summary>
        /// there can by different image-separator and path-separator. We take the last position
        /// </summary>
        /// <param name="imageUrl"></param>
        /// <returns></returns>
        private string GetImageFileNameFromUrl(string imageUrl)
        {
            if (string.IsNullOrEmpty(imageUrl))
                return null;

            // The forward slash is checked first. "a\b/c.jpg" gives "c.jpg", but "a/b\c.jpg" gives
            // "b\c.jpg".
            if (imageUrl.Contains("/"))
                return imageUrl.Split('/').Last();
            if (imageUrl.Contains("\\"))
                return imageUrl.Split('\\').Last();
            return imageUrl;
        }

        /// <summary>
        /// Misavia's String, Url and Memo attribute values are capped
        /// at 255/2083/2500 characters respectively. Longer values are shortened
        /// to the cap and a warning is logged; all other kinds are passed through unchanged.
        /// </summary>
        private string TruncateToMisaviaLimit(string value, ProductAttribute attribute, ExternalProduct source)
        {
            // Kinds other than String, Url and Memo get int.MaxValue, so they are never shortened.
            int maxLength = attribute.Kind switch
            {
                ProductAttributeKind.String => AttributeStringValueMaxLength,
                ProductAttributeKind.Url => AttributeUrlValueMaxLength,
                ProductAttributeKind.Memo => AttributeMemoValueMaxLength,
                _ => int.MaxValue,
            };

            // Null passes through unchanged. Length counts UTF-16 chars, not bytes.
            if (value == null || value.Length <= maxLength)
                return value;

            Logger.Warn($"Product {source.Identifier}: attribute '{attribute.SystemName}' was {value.Length} characters and has been truncated to {maxLength} — Misavia does not accept more for a {attribute.Kind} attribute.");
            // The value is cut to exactly maxLength characters, so a 300-character String value
            // keeps its first 255.
            return value.Substring(0, maxLength);
        }

        #endregion image creation methods
        /// <summary>
        /// gets Product modifications and new attributes and stores the modifications in prodspecModificationsBuilder, updatedAttributeModel and removeAttributeModel
        /// </summary>
        /// <param name="source"></param>
        /// <param name="productAttributeValues"></param>
        /// <param name="productModifications"></param>
        private void GetAttributesModificationsInfo(ExternalProduct source, List<ProductAttributeValue> productAttributeValues, ProductModifications productModifications)
        {
            // Only the product overload checks for null; the variant overload does not.
            if (productModifications == null)
                throw new ArgumentException("productModification should not be null");

            foreach (var productAttribute in _importOptions.ProductAttributeAllowUpdate.Where(pa => pa.Value).ToList())
            {
                // When no value exists yet, an empty object stands in, so the comparisons below
                // see its null or default fields.
                var existingAttributeValue = GetAttributeValue(productAttributeValues, productAttribute.Key.SystemName) ?? new ProductAttributeValue();

                // SingleOrDefault throws if two entries share the system name. When none matches,
                // the default pair gives a null value.
                var productAttributeStringValue = source.AttributeValues.SingleOrDefault(av => av.Key.SystemName == productAttribute.Key.SystemName).Value;
                productAttributeStringValue = TruncateToMisaviaLimit(productAttributeStringValue, productAttribute.Key, source);

                ProductAttributeValue? newProductAttributeValue = new ProductAttributeValue { ProductAttribute = productAttribute.Key };

                var prefix = "Attribute" + productAttribute.Key.SystemName;

                bool attributeWasChanged = false;

                switch (productAttribute.Key.Kind)
                {
                    case ProductAttributeKind.String:
                        attributeWasChanged = productModifications.AddModificationInfo(prefix, productAttributeStringValue, existingAttributeValue.StringValue, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductAttributeValue.StringValue = productAttributeStringValue;
                        break;
                    case ProductAttributeKind.Url:
                        attributeWasChanged = productModifications.AddModificationInfo(prefix, productAttributeStringValue, existingAttributeValue.UrlValue, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductAttributeValue.UrlValue = productAttributeStringValue;
                        break;
                    case ProductAttributeKind.Memo:
                        attributeWasChanged = productModifications.AddModificationInfo(prefix, productAttributeStringValue, existingAttributeValue.MemoValue, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductAttributeValue.MemoValue = productAttributeStringValue;
                        break;

                    case ProductAttributeKind.Decimal:
                        // The 0.1 passed to the comparison is a tolerance, so decimal changes are
                        // judged against it rather than by exact equality.
                        var doubleValue = productAttributeStringValue.GetDecimalOrNull();
                        attributeWasChanged = productModifications.AddModificationInfo(prefix, doubleValue, existingAttributeValue.DecimalValue, 0.1m, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductAttributeValue.DecimalValue = doubleValue;
                        break;
                    case ProductAttributeKind.Int:
                        var parsedIntValue = productAttributeStringValue.GetDecimalOrNull();
                        // Math.Ceiling rounds up, so 2.1 becomes 3 and -2.5 becomes -2. A missing
                        // or unparsable value becomes 0 and is compared as 0.
                        var intValue = parsedIntValue.HasValue ? (int)Math.Ceiling(parsedIntValue.Value) : 0;
                        attributeWasChanged = productModifications.AddModificationInfo(prefix, intValue, existingAttributeValue.IntValue, 0.1m, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductAttributeValue.IntValue = intValue;
                        break;
                    case ProductAttributeKind.Boolean:
                        // When parsing fails, including for null, nothing is compared or
                        // recorded.
                        if (bool.TryParse(productAttributeStringValue, out bool boolValue))
                            attributeWasChanged = productModifications.AddModificationInfo(prefix, boolValue, existingAttributeValue.BoolValue, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductAttributeValue.BoolValue = boolValue;
                        break;
                    case ProductAttributeKind.Date:
                        // When parsing fails, nothing is compared or recorded.
                        if (DateTimeOffset.TryParse(productAttributeStringValue, out DateTimeOffset dateValue))
                            attributeWasChanged = productModifications.AddModificationInfo(prefix, dateValue, existingAttributeValue.DateValue, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductAttributeValue.DateValue = dateValue;
                        break;
                    case ProductAttributeKind.Catalog:
                        var entityId = _catalogHelper.GetCatalogValue(productAttribute.Key.CatalogPreferences.CatalogSystemName, productAttributeStringValue)?.Value;
                        attributeWasChanged = productModifications.AddModificationInfo(prefix, entityId, existingAttributeValue.EntityIdValue, 0.1m, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductAttributeValue.EntityIdValue = entityId;
                        break;
                    case ProductAttributeKind.Actor:
                        // When the value is not an int, attributeWasChanged stays false and
                        // nothing is recorded.
                        if (int.TryParse(productAttributeStringValue, out int actorValue))
                            attributeWasChanged = productModifications.AddModificationInfo(prefix, actorValue, existingAttributeValue.EntityIdValue, 0.1m, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductAttributeValue.EntityIdValue = actorValue;
                        break;
                    case ProductAttributeKind.Unknown:
                    case ProductAttributeKind.StringOptions:
                    case ProductAttributeKind.IntOptions:
                    case ProductAttributeKind.DecimalOptions:
                        throw new NotSupportedException("Options are currently not supported for import");
                    default:
                        throw ExhaustiveMatching.ExhaustiveMatch.Failed(productAttribute.Key.Kind);
                }

                // Only attributes whose comparison reported a change are sent on; every other
                // attribute is left as it is.
                if (attributeWasChanged)
                {
                    productModifications.ModifiedAttributes.Add(newProductAttributeValue);
                }
            }
        }

        /// <summary>
        /// gets Product modifications and new attributes and stores the modifications in prodspecModificationsBuilder, updatedAttributeModel and removeAttributeModel
        /// </summary>
        /// <param name="source"></param>
        /// <param name="productVariantAttributeValues"></param>
        /// <param name="productModifications"></param>
        private void GetAttributesModificationsInfo(ExternalProduct source, List<ProductVariantAttributeValue> productVariantAttributeValues, ProductModifications productModifications)
        {
            foreach (var productAttribute in _importOptions.ProductAttributeAllowUpdate.Where(pa => pa.Value))
            {
                var existingAttributeValue = GetAttributeValue(productVariantAttributeValues, productAttribute.Key.SystemName) ?? new ProductVariantAttributeValue();

                var productAttributeStringValue = source.AttributeValues.SingleOrDefault(av => av.Key.SystemName == productAttribute.Key.SystemName).Value;
                productAttributeStringValue = TruncateToMisaviaLimit(productAttributeStringValue, productAttribute.Key, source);

                ProductVariantAttributeValue? newProductVariantAttributeValue = new ProductVariantAttributeValue { ProductAttribute = productAttribute.Key };

                var prefix = "Attribute" + productAttribute.Key.SystemName;

                bool attributeWasChanged = false;

                switch (productAttribute.Key.Kind)
                {
                    case ProductAttributeKind.String:
                        attributeWasChanged = productModifications.AddModificationInfo(prefix, productAttributeStringValue, existingAttributeValue.StringValue, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductVariantAttributeValue.StringValue = productAttributeStringValue;
                        break;
                    case ProductAttributeKind.Url:
                        attributeWasChanged = productModifications.AddModificationInfo(prefix, productAttributeStringValue, existingAttributeValue.UrlValue, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductVariantAttributeValue.UrlValue = productAttributeStringValue;
                        break;
                    case ProductAttributeKind.Memo:
                        attributeWasChanged = productModifications.AddModificationInfo(prefix, productAttributeStringValue, existingAttributeValue.MemoValue, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductVariantAttributeValue.MemoValue = productAttributeStringValue;
                        break;
                    case ProductAttributeKind.Decimal:
                        // Unlike the product overload, an unparsable decimal or int is
                        // skipped here instead of being compared as a default value.
                        attributeWasChanged = decimal.TryParse(productAttributeStringValue, out decimal decimalValue);
                        if (attributeWasChanged)
                        {
                            attributeWasChanged = productModifications.AddModificationInfo(prefix, decimalValue, existingAttributeValue.DecimalValue, 0.1m, includeInComparison: true, isModification: false);
                            if (attributeWasChanged)
                                newProductVariantAttributeValue.DecimalValue = decimalValue;
                        }
                        break;
                    case ProductAttributeKind.Int:
                        attributeWasChanged = int.TryParse(productAttributeStringValue, out int intValue);
                        if (attributeWasChanged)
                        {
                            attributeWasChanged = productModifications.AddModificationInfo(prefix, intValue, existingAttributeValue.IntValue, 0.1m, includeInComparison: true, isModification: false);
                            if (attributeWasChanged)
                                newProductVariantAttributeValue.IntValue = intValue;
                        }
                        break;
                    case ProductAttributeKind.Date:
                        attributeWasChanged = DateTimeOffset.TryParse(productAttributeStringValue, out DateTimeOffset dateValue);
                        if (attributeWasChanged)
                        {
                            attributeWasChanged = productModifications.AddModificationInfo(prefix, dateValue, existingAttributeValue.DateValue, includeInComparison: true, isModification: false);
                            if (attributeWasChanged)
                                newProductVariantAttributeValue.DateValue = dateValue;
                        }
                        break;

                    case ProductAttributeKind.Catalog:
                        var entityId = _catalogHelper.GetCatalogValue(productAttribute.Key.CatalogPreferences.CatalogSystemName, productAttributeStringValue)?.Value;
                        attributeWasChanged = productModifications.AddModificationInfo(prefix, entityId, existingAttributeValue.EntityIdValue, 0.1m, includeInComparison: true, isModification: false);
                        if (attributeWasChanged) newProductVariantAttributeValue.EntityIdValue = entityId;
                        break;
                    case ProductAttributeKind.Actor:
                        if (int.TryParse(productAttributeStringValue, out int actorValue))
                        {
                            attributeWasChanged = productModifications.AddModificationInfo(prefix, actorValue, existingAttributeValue.EntityIdValue, 0.1m, includeInComparison: true, isModification: false);
                            if (attributeWasChanged) newProductVariantAttributeValue.EntityIdValue = actorValue;
                        }
                        break;
                    case ProductAttributeKind.Unknown:
                    case ProductAttributeKind.StringOptions:
                    case ProductAttributeKind.IntOptions:
                    case ProductAttributeKind.DecimalOptions:
                        throw new NotSupportedException("Options are currently not supported for import");
                    case ProductAttributeKind.Boolean:
                        attributeWasChanged = bool.TryParse(productAttributeStringValue, out bool boolValue);
                        if (attributeWasChanged)
                        {
                            attributeWasChanged = productModifications.AddModificationInfo(prefix, boolValue, existingAttributeValue.BoolValue, includeInComparison: true, isModification: false);
                            if (attributeWasChanged)
                                newProductVariantAttributeValue.BoolValue = boolValue;
                        }
                        break;
                    default:
                        throw ExhaustiveMatching.ExhaustiveMatch.Failed(productAttribute.Key.Kind);
                }

                // attributeWasChanged holds the comparison result for every kind.
                if (attributeWasChanged)
                {
                    productModifications.ModifiedVariantAttributes.Add(newProductVariantAttributeValue);
                }
            }
        }

        private ProductAttributeValue? GetAttributeValue(List<ProductAttributeValue> productAttributeValues, string attributeSystemName)
        {
            // SingleOrDefault throws when two values share one attribute system name.
            return productAttributeValues.SingleOrDefault(av => av.ProductAttribute.SystemName == attributeSystemName);
        }

        private ProductVariantAttributeValue? GetAttributeValue(List<ProductVariantAttributeValue> productVariantAttributeValues, string attributeSystemName)
        {
            return productVariantAttributeValues.SingleOrDefault(av => av.ProductAttribute.SystemName == attributeSystemName);
        }

        /// <summary>
        /// Gets the ProductPageEntry Sales price from the passed in object.
        /// The SalesPrice can come from two separate sources.
        /// When the sales price type is the current sales price type, the current sales price is returned;
        /// otherwise the sales price of the given type is returned.
        /// </summary>
        /// <param name="destination"></param>
        /// <returns></returns>
        private decimal GetSalesPrice(ProductPageEntry destination, SalesPriceType salesPriceType)
        {
            // SingleOrDefault throws if two sales prices have the same type.
            var salesPrice = destination?.SalesPrices?.Value?.SingleOrDefault(sp => sp.SalesPrice?.SalesPriceTypeId == salesPriceType.Id)
                ?.SalesPrice?.Amount;

            var productSalesPrice = destination?.CurrentSalesPrice?.Value;

            // When the requested type is the current sales price type, the current price wins. The
            // discounted recommended price is used first, then SalesPrice.
            if (salesPriceType.Id == destination?.CurrentSalesPrice?.Value.Preferences?.CurrentSalesPriceTypeId)
            {
                return productSalesPrice?.RecommendedSalesPriceWithDiscounts ?? productSalesPrice?.SalesPrice ?? 0m;
            }

            // A missing price is returned as 0, not null, so callers cannot tell "no price" from a
            // zero price.
            return salesPrice ?? 0m;
        }
    }
}
