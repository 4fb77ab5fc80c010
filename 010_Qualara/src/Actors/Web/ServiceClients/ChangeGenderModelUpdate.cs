using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request to change the gender of an actor.
    /// </summary>
    public class ChangeGenderModelUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Required. The gender to replace existing value.
        /// </summary>
        public required Gender Gender { get; set; }
    }
}
