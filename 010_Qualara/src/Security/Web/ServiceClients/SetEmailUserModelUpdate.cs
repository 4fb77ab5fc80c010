/*
 * User update carrying the new address in EMail, which every initializer must set.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class SetEmailUserModelUpdate
           : IModelUpdateContract<User>
    {
        public required string EMail { get; set; }
    }
}
