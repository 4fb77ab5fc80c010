/*
 * Command that creates a user in a given organizational unit from a required name, display name
 * and password, and returns a TrusteeReference. IsPasswordCaseInvensitive is Optional, and further
 * User updates go in ModelUpdates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class CreateUserCommand :
        ICommandWithResult<TrusteeReference>
    {
        public required string DisplayName
        {
            get;
            set;
        }

        public Optional<bool> IsPasswordCaseInvensitive
        {
            get;
            set;
        }

        public List<IModelUpdateContract<User>> ModelUpdates
        {
            get;
            set;
        }

        public required string Name
        {
            get;
            set;
        }

        public required int OrganizationalUnitId
        {
            get;
            set;
        }

        public required string Password
        {
            get;
            set;
        }

        public CreateUserCommand()
        {
            // Empty list, so User updates can be appended directly.
            ModelUpdates = [];
        }
    }
}
