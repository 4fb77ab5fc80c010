using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for adding a new email to an actor.
    /// </summary>
    public class AddEmailUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Required. The e-mail to add.
        /// </summary>
        public required string Address { get; set; }

        /// <summary>
        /// Specifies whether the email is an invoice email.
        /// </summary>
        public Optional<bool> IsInvoice { get; set; }

        /// <summary>
        /// Required. Specifies whether to make the added email the primary email.
        /// </summary>
        public required bool MakePrimary { get; set; }
    }
}
