/*
 * Model update on an Entity that carries only a required trustee id and has no permission type
 * field.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class ClearPermissionsModelUpdate :
        IModelUpdateContract<Entity>
    {
        public required int TrusteeId
        {
            get;
            set;
        }
    }
}
