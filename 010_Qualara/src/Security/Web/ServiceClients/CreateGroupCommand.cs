/*
 * Command that creates a group from a required name and display name and returns a
 * TrusteeReference. Description is a plain string that may be left null. Two Optional lists of
 * OrganizationalUnitMember values can also be given.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class CreateGroupCommand :
        ICommandWithResult<TrusteeReference>
    {
        public string Description
        {
            get;
            set;
        }

        public required string DisplayName
        {
            get;
            set;
        }

        public Optional<IList<OrganizationalUnitMember>> GroupMembershipIds
        {
            get;
            set;
        }

        public List<IModelUpdateContract<Group>> ModelUpdates
        {
            get;
            set;
        }

        public required string Name
        {
            get;
            set;
        }

        public Optional<IList<OrganizationalUnitMember>> TrusteeIds
        {
            get;
            set;
        }

        public CreateGroupCommand()
        {
            // Empty list, so Group model updates can be appended directly after construction.
            ModelUpdates = [];
        }
    }
}
