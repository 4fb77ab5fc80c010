/*
 * Command defining a permission type from its system and display names, a description, a category
 * given by system and display name, and a list of entity type system names. Every member except
 * ModelUpdates is required, and the result is an int.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class CreatePermissionTypeCommand :
        ICommandWithResult<int>
    {
        public required string CategoryDisplayName
        {
            get;
            set;
        }

        public required string CategorySystemName
        {
            get;
            set;
        }

        public required string Description
        {
            get;
            set;
        }

        public required string DisplayName
        {
            get;
            set;
        }

        public required List<string> EntityTypeSystemNames
        {
            get;
            set;
        }

        public List<IModelUpdateContract<PermissionType>> ModelUpdates
        {
            get;
            set;
        }

        public required string SystemName
        {
            get;
            set;
        }

        public CreatePermissionTypeCommand()
        {
            // Starts with an empty update list, so it is not null after construction.
            ModelUpdates = [];
        }
    }
}
