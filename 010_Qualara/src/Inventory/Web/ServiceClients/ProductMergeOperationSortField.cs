using System.Runtime.Serialization;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Product merge operation sortable fields.
    /// </summary>
    public enum ProductMergeOperationSortField
    {
        /// <summary>
        /// Wire names are set by EnumMember, so renaming members does not change the values sent.
        /// </summary>
        [EnumMember(Value = "CreatedAt")]
        CreatedAt,

        [EnumMember(Value = "UpdatedAt")]
        UpdatedAt
    }
}
