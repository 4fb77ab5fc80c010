/*
 * Partial Role update covering description, display name, the directory flag and the enabled flag,
 * each an Optional that can be sent or left out on its own.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class ChangeRoleModelUpdate : IModelUpdateContract<Role>
    {
        public Optional<string> Description { get; set; }

        public Optional<string> DisplayName { get; set; }
        public Optional<bool> IsDirectory { get; set; }
        public Optional<bool> IsEnabled { get; set; }
    }
}
