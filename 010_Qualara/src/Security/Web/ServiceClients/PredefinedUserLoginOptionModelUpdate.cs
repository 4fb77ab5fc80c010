/*
 * Update contract for PredefinedUserLoginOption in which DisplayName, IsEnabled and UserId are
 * each wrapped in Optional and none is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class PredefinedUserLoginOptionModelUpdate
        : IModelUpdateContract<PredefinedUserLoginOption>
    {
        public Optional<string> DisplayName { get; set; }
        public Optional<bool> IsEnabled { get; set; }
        public Optional<int> UserId { get; set; }
    }
}
