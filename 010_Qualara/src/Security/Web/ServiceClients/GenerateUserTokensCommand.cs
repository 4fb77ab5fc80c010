/*
 * Command naming a user by a required user name. Access and refresh token lifetimes in minutes and
 * an organizational unit id are each Optional. It is a plain ICommand with no typed result.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class GenerateUserTokensCommand :
        ICommand
    {
        public Optional<int> AccessTokenExpirationMinutes
        {
            get;
            set;
        }

        public Optional<int> OrganizationalUnitId
        {
            get;
            set;
        }

        public Optional<int> RefreshTokenExpirationMinutes
        {
            get;
            set;
        }

        public required string UserName
        {
            get;
            set;
        }
    }
}
