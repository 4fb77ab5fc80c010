/*
 * Request to delete a MyDay approval request by id, as a plain ICommand.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeleteMyDayApprovalRequestCommand : ICommand
    {
        public required int RequestId { get; set; }
    }
}
