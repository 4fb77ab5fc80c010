/*
 * Request to delete a sales order attachment by id, as a plain ICommand.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeleteSalesOrderAttachmentCommand : ICommand
    {
        public required int SalesOrderAttachmentId { get; set; }
    }
}
