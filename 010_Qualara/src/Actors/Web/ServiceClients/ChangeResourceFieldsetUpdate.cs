/*
 * Actor update that can change a resource fieldset's Name and Description, each an Optional that
 * is set separately.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class ChangeResourceFieldsetUpdate : IModelUpdateContract<Actor>
    {
        public Optional<string> Description { get; set; }

        public Optional<string> Name { get; set; }
    }
}
