/*
 * Besides the three API settings, the display name and the user contract code are also required.
 * Every other setting except ModelUpdates is wrapped in Optional. ModelUpdates holds further
 * SeldatixLoginOption updates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Creates a Seldatix login option and returns its id. The API login, password and base URL are
    /// required.
    /// </summary>
    public class CreateSeldatixLoginOptionCommand :
        ICommandWithResult<int>
    {
        /// <summary>
        /// Optional, unlike the API settings, so it can be left out of the initializer entirely.
        /// </summary>
        public Optional<string> BecomeMemberUrl
        {
            get;
            set;
        }

        public Optional<string> CustomerSpecificKey
        {
            get;
            set;
        }

        public required string DisplayName
        {
            get;
            set;
        }

        public Optional<bool> ExtendedCheck
        {
            get;
            set;
        }

        public Optional<string> FieldIdToCheck
        {
            get;
            set;
        }

        /// <summary>
        /// Optional bool, so the command can leave the enabled state unspecified instead of forcing
        /// true or false.
        /// </summary>
        public Optional<bool> IsEnabled
        {
            get;
            set;
        }

        public List<IModelUpdateContract<SeldatixLoginOption>> ModelUpdates
        {
            get;
            set;
        }

        public required string UserContractCode
        {
            get;
            set;
        }

        public required string SeldatixApiLogin
        {
            get;
            set;
        }

        public required string SeldatixApiPassword
        {
            get;
            set;
        }

        public required string SeldatixBaseUrl
        {
            get;
            set;
        }

        public CreateSeldatixLoginOptionCommand()
        {
            // Only the update list is set here. The constructor does not set the five required
            // members, so every instance still needs an object initializer that supplies all of
            // them.
            ModelUpdates = [];
        }
    }
}
