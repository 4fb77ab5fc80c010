/*
 * Request to delete an actor's financial address by id, returning a DeleteResultCode.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeleteActorFinancialAddressCommand : ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>
    {
        public required int AddressId { get; set; }
    }
}
