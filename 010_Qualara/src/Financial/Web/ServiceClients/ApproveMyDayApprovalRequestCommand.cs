/*
 * Command naming one approval request by a required id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ApproveMyDayApprovalRequestCommand : ICommand, IRequest
    {
        public required int RequestId { get; set; }
    }
}
