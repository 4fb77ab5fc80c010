/*
 * Command implementing ICommand that carries the required id of one field.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class RemoveSchedulingEavFieldCommand : ICommand
    {
        public required int FieldId { get; set; }
    }
}
