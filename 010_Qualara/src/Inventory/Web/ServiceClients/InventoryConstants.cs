using System.Text.RegularExpressions;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Contains constants related to the Inventory application.
    /// </summary>
    public static class InventoryConstants
    {
        /// <summary>
        /// Determines the valid pattern of <see cref="ProductInfo.GlobalTradeItemNumber"/>.
        /// </summary>
        public const string GlobalTradeItemNumberPattern = "^[0-9]{12,13}$";

        /// <summary>
        /// Determines the max lenght of the IInstanceNumber.IdentifierPrefix property.
        /// </summary>
        public const int MaxInstanceIdentifierPrefixLenght = 50;

        /// <summary>
        /// The minimal length for search patterns for lookups of inventory items (based on, e.g., the ProductInstance.RegistrationNumber.
        /// </summary>
        public const int MinLookupSearchPatternLength = 3;

        /// <summary>
        /// The max length of a product attribute value.
        /// </summary>
        public const int ProductAttributeStringValueMaxLength = 255;

        /// <summary>
        /// Same limit as ProductAttributeStringValueMaxLength.
        /// </summary>
        public const int ProductAttributeValueNameMaxLength = 255;

        /// <summary>
        /// The max lenght of a product barcode.
        /// </summary>
        public const int ProductBarCodeMaxLength = 50;

        /// <summary>
        /// Leading zero numbers are not allowed, Max "9999"
        /// </summary>
        public const int ProductCategoryNumberMaxValue = 9_999;

        /// <summary>
        /// Leading zero numbers are not allowed, Min "1"
        /// </summary>
        public const int ProductCategoryNumberMinValue = 1;

        /// <summary>
        /// The deliverypacket size of product must be max 100000.
        /// </summary>
        public const int ProductDeliveryPacketSizeMax = 100_000;

        /// <summary>
        /// The prefix for product id barcodes.
        /// </summary>
        public const string ProductIdBarcodePrefix = "?P";

        /// <summary>
        /// The max length of the <see cref="ProductInstance.ExternalNumber"/>.
        /// </summary>
        public const int ProductInstanceExternalNumberMaxLength = 50;

        /// <summary>
        /// The max length of the registration number.
        /// </summary>
        public const int ProductInstanceRegistrationNumberMaxLength = 50;

        /// <summary>
        /// The max length of the serial number.
        /// </summary>
        public const int ProductInstanceSerialNumberMaxLength = 50;

        /// <summary>
        /// Smallest allowed absolute quantity, so 0.01 and -0.01 are valid and 0.005 is not.
        /// Declared static readonly because decimal values can't be used in attribute arguments
        /// even as constants.
        /// </summary>
        public static readonly decimal MinAbsQuantity = 0.01m;

        /// <summary>
        /// A -99.99 percent add-on still leaves 0.01 percent of the base price, so the price never
        /// drops to zero or below. For example, 100 becomes 0.01.
        /// </summary>
        public static readonly decimal MinComposedProductItemAdditionalPricePercent = -99.99m;

        /// <summary>
        /// Same lower bound as the composed-item percent: a price derived from a source sales price
        /// stays above zero.
        /// </summary>
        public static readonly decimal MinSourceSalesPriceTypeAdditionalPercent = -99.99m;

        /// <summary>
        /// Leading zero numbers are not allowed, Max "9999"
        /// </summary>
        public const int ProductNumberMaxValue = 9_999;

        /// <summary>
        /// Leading zero numbers are not allowed, Min "1"
        /// </summary>
        public const int ProductNumberMinValue = 1;

        /// <summary>
        /// The maximum length (i.e., maximum number of characters) of a product's special description. The value applies also to
        /// short descriptions.
        /// </summary>
        public const int ProductSaleDescriptionLength = 4_000;

        /// <summary>
        /// 65,536 characters, the largest SEO description allowed.
        /// </summary>
        public const int ProductSeoPropertiesDescriptionMaxLength = 65_536;

        /// <summary>
        /// Represents the maximum length of <see cref="ProductVariant.DisplayName" />.
        /// </summary>
        public const int ProductVariantDisplayNameMaxLength = 255;

        /// <summary>
        /// 100,000 characters, the largest web description allowed.
        /// </summary>
        public const int ProductWebPropertiesDescriptionMaxLength = 100_000;

        /// <summary>
        /// The number of decimal places supported by the related product's sales price percent.
        /// </summary>
        public const int RelatedProductSalesPricePercentDecimals = 3;

        /// <summary>
        /// The first character must be a letter or digit from the listed set; after that come runs
        /// of listed characters, each allowed to start with spaces. So a value can't begin with a
        /// space or punctuation, or end with spaces. Compiled once per process because the static
        /// field is shared.
        /// </summary>
        public static readonly Regex ProductIdentifierRegEx = new Regex(@"^[a-zA-Z0-9ÆØÅæøåäöåÄÖÅÜüÄäß]{1}(?:[ ]*[a-zA-Z0-9ÆØÅæøåäöåÄÖÅÜüÄäß,+._a-zA-Z0-9ÆØÅæøåäöåÄÖÅÜüÄäß\-\/\\#\(\)]+)*$", RegexOptions.Compiled);

        /// <summary>
        /// The number of decimal places supported by sales prices.
        /// </summary>
        public const int SalesPriceDecimals = 3;

        /// <summary>
        /// Largest system name length, 50 characters.
        /// </summary>
        public const int SystemNameMaxLength = 50;

        /// <summary>
        /// 2083 characters, a common upper limit for URL length.
        /// </summary>
        public const int UrlMaxLength = 2083;
    }
}
