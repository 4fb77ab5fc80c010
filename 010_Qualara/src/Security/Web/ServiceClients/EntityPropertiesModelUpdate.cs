/*
 * Model update on an Entity whose only change is an Optional new display name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class EntityPropertiesModelUpdate :
        IModelUpdateContract<Entity>
    {
        public Optional<string> NewDisplayName
        {
            get;
            set;
        }
    }
}
