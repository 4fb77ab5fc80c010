using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing an email of an actor.
    /// </summary>
    public class ChangeEmailUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Optional. The email address to change to.
        /// </summary>
        public Optional<string> Address { get; set; }

        /// <summary>
        /// Required. Email id to update.
        /// </summary>
        public required int EmailId { get; set; }

        /// <summary>
        /// Optional. Makes the email primary or reserves it.
        /// </summary>
        public Optional<bool> MakePrimary { get; set; }
    }
}
