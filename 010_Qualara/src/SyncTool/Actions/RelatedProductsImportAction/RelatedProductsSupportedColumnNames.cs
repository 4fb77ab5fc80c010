namespace Qualara.SyncTool.Actions.RelatedProductsImportAction
{
    /// <summary>
    /// Related products supported column names
    /// </summary>
    public class RelatedProductsSupportedColumnNames
    {
        /// <summary>
        /// Product identifier, must be specified
        /// </summary>
        public const string ProductIdentifier = "ProductIdentifier";

        /// <summary>
        /// Related product identifier, must be specified
        /// </summary>
        public const string RelatedProductIdentifier = "RelatedProductIdentifier";

        /// <summary>
        /// Related product price if relation price type is FIX, can be specified as optional
        /// </summary>
        public const string Price = "Price";

        /// <summary>
        /// Related product price percent if relation price type is PERCENT, can be specified as optional
        /// </summary>
        public const string PricePercent = "PricePercent";

        /// <summary>
        /// Add automatically flag: true or false, can be specified as optional
        /// </summary>
        public const string AddAutomatically = "AddAutomatically";

        /// <summary>
        /// Should be printed flag: true or false, can be specified as optional
        /// </summary>
        public const string ShouldBePrinted = "ShouldBePrinted";

        /// <summary>
        /// Quantity, can be specified as optional
        /// </summary>
        public const string Quantity = "Quantity";

        /// <summary>
        /// Relation type system name , must be specified: allowed values are specified in Qualara.Data.EntityNames.FinancialEntities.RelationTypeSystemName
        /// </summary>
        public const string RelationTypeSystemNane = "RelationTypeSystemNane";
    }
}
