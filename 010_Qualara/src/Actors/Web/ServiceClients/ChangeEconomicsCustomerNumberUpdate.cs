using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing the economics customer number of an actor.
    /// </summary>
    public class ChangeEconomicsCustomerNumberUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// The new economics customer number. Pass <see langword="null"/> to clear the existing number.
        /// </summary>
        public required long? EconomicsCustomerNumber { get; set; }
    }
}
