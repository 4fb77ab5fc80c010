/*
 * Command to create an entity from a required external id, type system name and display name. The
 * parent reference is Optional, and further Entity updates can be added to ModelUpdates. Its
 * result type is Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class CreateEntityCommand :
        ICommandWithResult<Unit>
    {
        public required string DisplayName
        {
            get;
            set;
        }

        public required int ExternalId
        {
            get;
            set;
        }

        public List<IModelUpdateContract<Entity>> ModelUpdates
        {
            get;
            set;
        }

        public Optional<EntityReference> ParentReference
        {
            get;
            set;
        }

        public required string TypeSystemName
        {
            get;
            set;
        }

        public CreateEntityCommand()
        {
            // Starts ModelUpdates as an empty list so updates can be appended without a null
            // check. An object initializer can still replace the list.
            ModelUpdates = [];
        }
    }
}
