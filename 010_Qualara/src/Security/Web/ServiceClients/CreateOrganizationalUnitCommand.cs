/*
 * Command for a new organizational unit with a display name and an Optional description, returning
 * an int.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Security.Web.ServiceClients
{
    public class CreateOrganizationalUnitCommand :
        ICommandWithResult<int>
    {
        public Optional<string> Description
        {
            get;
            set;
        }

        public required string DisplayName
        {
            get;
            set;
        }

        /// <summary>
        /// Required but nullable: the initializer must set this property, yet null is an accepted
        /// value.
        /// </summary>
        public required int? ParentUnitId
        {
            get;
            set;
        }
    }
}
