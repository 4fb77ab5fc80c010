/*
 * Command to delete the actor address type given by AddressTypeId, declaring Unit as its result
 * type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public class DeleteActorAddressTypeCommand : ICommandWithResult<Unit>
    {
        public required int AddressTypeId { get; set; }
    }
}
