/*
 * SalesOrderType update adding a predefined field kind with editing, mandatory and print flags and
 * an order; every member except Uuid is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddSalesOrderTypeCustomFieldModelUpdate : IModelUpdateContract<SalesOrderType>
    {
        public required SalesOrderPredefinedFieldKind FieldKind { get; set; }
        public required bool IsEditableAfterCompletion { get; set; }
        public required bool IsMandatory { get; set; }
        public required bool IsPrintRequired { get; set; }
        public required int Order { get; set; }
        /// <summary>
        /// Optional Guid, the only member an initializer may skip.
        /// </summary>
        public Optional<Guid> Uuid { get; set; }
    }
}
