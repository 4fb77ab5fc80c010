using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing actors culture.
    /// </summary>
    public class ChangeActorCultureUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Required. The name of the culture.
        /// </summary>
        public required string CultureName { get; set; }
    }
}
