/*
 * Command naming one dispatch by a required id, typed as ICommand and IRequest.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ApplyDispatchCommand : ICommand, IRequest
    {
        public required int DispatchId { get; set; }
    }
}
