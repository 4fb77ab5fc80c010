/*
 * Changes the settings of the field selected by the required EavFieldId on a SalesOrderType. The
 * settings cover defaults, mandatory, print and edit rules, order, and syncing with a related
 * product instance. Per-product changes are carried as a list of ISalesOrderTypeFieldProductUpdate
 * items.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSalesOrderTypeEavFieldModelUpdate : IModelUpdateContract<SalesOrderType>
    {
        public Optional<EavFieldDefaultValuesSource> Defaults { get; set; }
        public required int EavFieldId { get; set; }

        public Optional<bool> IsEditableAfterCompletion { get; set; }

        public Optional<bool> IsMandatory { get; set; }

        public Optional<bool> IsPrintRequired { get; set; }

        public Optional<int> Order { get; set; }

        /// <summary>
        /// ProductInstanceAttributeIdToSync and ProductInstanceSyncKind carry nullable payloads, so
        /// null can be sent for them.
        /// </summary>
        public Optional<int?> ProductInstanceAttributeIdToSync { get; set; }

        public Optional<SalesOrderFieldToProductInstanceSyncKind?> ProductInstanceSyncKind { get; set; }


        public Optional<IList<ISalesOrderTypeFieldProductUpdate>> ProductsUpdates { get; set; }

        public Optional<bool> ShouldSyncFromRelatedProductInstance { get; set; }

        public Optional<bool> ShouldSyncToRelatedProductInstance { get; set; }
    }
}
