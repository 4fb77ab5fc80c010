/*
 * Configures one field on a sales order type. It covers an EAV field with its defaults, a
 * predefined field kind, mandatory, print and edit-after-completion flags, sync with a related
 * product instance, and products to add. ProductsToAdd starts empty in the constructor.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderTypeField Id={Id}")]
    public class SalesOrderTypeField
    {
        public EavField? EavField { get; set; }

        public SalesOrderTypeFieldEavDefaults? EavFieldDefaults { get; set; }

        public int? EavFieldId { get; set; }

        public int Id { get; set; }

        public bool IsEditableAfterCompletion { get; set; }

        public bool IsMandatory { get; set; }

        public bool IsPrintRequired { get; set; }

        public int Order { get; set; }

        public SalesOrderPredefinedFieldKind? PredefinedField { get; set; }

        public int? ProductInstanceAttributeIdToSync { get; set; }

        public SalesOrderFieldToProductInstanceSyncKind? ProductInstanceSyncKind { get; set; }

        public List<SalesOrderTypeFieldProduct> ProductsToAdd { get; set; }

        public SalesOrderType? SalesOrderType { get; set; }

        public int SalesOrderTypeId { get; set; }

        /// <summary>
        /// Sync-from and sync-to are two separate flags, so both may be true at once;
        /// ProductInstanceAttributeIdToSync and ProductInstanceSyncKind are nullable beside them.
        /// </summary>
        public bool ShouldSyncFromRelatedProductInstance { get; set; }

        public bool ShouldSyncToRelatedProductInstance { get; set; }

        public Guid Uuid { get; set; }

        public SalesOrderTypeField()
        {
            ProductsToAdd = [];
        }
    }
}
