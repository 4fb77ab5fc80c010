/*
 * Command implementing ICommand that carries one required integer entity id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class RemoveTaskWorklogCommand : ICommand
    {
        public required int EntityId { get; set; }
    }
}
