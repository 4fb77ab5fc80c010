using System.Runtime.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Product merge operation sort informations.
    /// </summary>
    public partial class ProductMergeOperationSortInfo
    {
        /// <summary> <inheritdoc cref="ProductMergeOperationSortField"/> </summary>
        [DataMember(Name = "field", IsRequired = false)]
        [SwaggerDataType("InventoryService/ProductMergeOperationSortField")]
        [SwaggerTypeNullable(false)]
        [SwaggerRequired]
        [SwaggerDescription("ProductMergeOperationSortField")]
        public ProductMergeOperationSortField Field { get; set; }
    }
}
