/*
 * Model update on a LoginOption whose only change is an Optional display name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class QualaraLoginOptionModelUpdate :
        IModelUpdateContract<LoginOption>
    {
        public Optional<string> DisplayName
        {
            get;
            set;
        }
    }
}
