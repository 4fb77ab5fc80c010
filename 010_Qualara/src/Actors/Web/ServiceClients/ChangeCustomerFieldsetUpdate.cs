using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request to change the customer fieldset of an existing actor with person or organization traits.
    /// </summary>
    public class ChangeCustomerFieldsetUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Optional. The customer reference number.
        /// </summary>
        public Optional<string> CustomerReferenceNumber { get; set; }
    }
}
