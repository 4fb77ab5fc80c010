/*
 * SalesOrderType update adding an EAV field with the same flags, order and Uuid as
 * AddSalesOrderTypeCustomFieldModelUpdate, plus product instance sync settings, defaults and
 * product updates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddSalesOrderTypeEavFieldModelUpdate : IModelUpdateContract<SalesOrderType>
    {
        public Optional<EavFieldDefaultValuesSource> Defaults { get; set; }
        public required int EavFieldId { get; set; }
        public required bool IsEditableAfterCompletion { get; set; }
        public required bool IsMandatory { get; set; }
        public required bool IsPrintRequired { get; set; }
        public required int Order { get; set; }
        /// <summary>
        /// Nullable yet required, like ProductInstanceSyncKind, so every initializer must set both
        /// of them, even if only to null.
        /// </summary>
        public required int? ProductInstanceAttributeIdToSync { get; set; }
        public required SalesOrderFieldToProductInstanceSyncKind? ProductInstanceSyncKind { get; set; }
        /// <summary>
        /// Optional list of per-field product updates.
        /// </summary>
        public Optional<IList<ISalesOrderTypeFieldProductUpdate>> ProductsUpdates { get; set; }
        public required bool ShouldSyncFromRelatedProductInstance { get; set; }
        public required bool ShouldSyncToRelatedProductInstance { get; set; }
        public Optional<Guid> Uuid { get; set; }
    }
}
