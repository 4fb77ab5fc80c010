/*
 * Changes how a predefined field behaves on a SalesOrderType; the required FieldKind selects the
 * field, while the mandatory, print, edit-after-completion and order settings are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients {
    public class ChangeSalesOrderTypeCustomFieldModelUpdate : IModelUpdateContract<SalesOrderType>
    {
        public required SalesOrderPredefinedFieldKind FieldKind { get; set; }

        public Optional<bool> IsEditableAfterCompletion { get; set; }

        public Optional<bool> IsMandatory { get; set; }

        public Optional<bool> IsPrintRequired { get; set; }

        public Optional<int> Order { get; set; }
    }
}
