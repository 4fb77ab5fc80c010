namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Product relation type result for sales order items.
    /// </summary>
    public class ProductRelationTypeRestrictionCheckResult
    {
        /// <summary>
        /// Total Quantity of relation type in sales order.
        /// </summary>
        public decimal GroupQuantity { get; set; }

        /// <summary>
        /// Main item uuid.
        /// </summary>
        public Guid? MainItemUuid { get; set; }

        /// <summary>
        /// Relation maximum quantity.
        /// </summary>
        public decimal? RelationMaxQuantity { get; set; }

        /// <summary>
        /// Relation minimum quantity.
        /// </summary>
        public decimal? RelationMinQuantity { get; set; }

        /// <summary>
        /// Related main item product technical relation type.
        /// </summary>
        public int RelationTypeId { get; set; }

        /// <summary>
        /// Validation result code.
        /// </summary>
        public ProductRelationTypeRestrictionCheckResultCode ResultCode { get; set; }
    }
}
