/*
 * Actor update that changes the text of one existing web address.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class ChangeWebAddressModelUpdate : IModelUpdateContract<Actor>
    {
        public Optional<string> Address { get; set; }
        /// <summary>
        /// Picks the web address to change, and the initializer must set it.
        /// </summary>
        public required int WebAddressId { get; set; }
    }
}
