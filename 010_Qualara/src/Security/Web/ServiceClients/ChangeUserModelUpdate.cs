/*
 * Describes a set of changes to a User as an IModelUpdateContract<User>. All six members are
 * wrapped in Optional and none is marked required, so a caller can supply any subset of the fields
 * and leave the rest unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class ChangeUserModelUpdate :
        IModelUpdateContract<User>
    {
        public Optional<bool> DisableTokenRefresh
        {
            get;
            set;
        }

        public Optional<string> DisplayName
        {
            get;
            set;
        }

        public Optional<string> EMail
        {
            get;
            set;
        }

        public Optional<bool> IsSelectAsOperatorInCaseOfUsersOfBehalfPossible
        {
            get;
            set;
        }

        public Optional<string> Name
        {
            get;
            set;
        }

        public Optional<int> OrganizationalUnitId
        {
            get;
            set;
        }
    }
}
