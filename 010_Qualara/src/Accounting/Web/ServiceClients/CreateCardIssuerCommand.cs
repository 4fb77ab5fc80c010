/*
 * Command that creates one card issuer by name, optionally under an organizational unit, and
 * returns an int. CreateCardIssuersCommand is the list form and implements plain ICommand.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateCardIssuerCommand : ICommandWithResult<int>
    {
        public List<IModelUpdateContract<CardIssuer>> ModelUpdates { get; set; }
        public required string Name { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }

        public CreateCardIssuerCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<CardIssuer>>();
        }
    }
}
