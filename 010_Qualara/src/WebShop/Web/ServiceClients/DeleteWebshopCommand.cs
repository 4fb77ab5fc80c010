/*
 * A command naming one webshop by a required id; its Unit result carries no data.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class DeleteWebshopCommand : ICommandWithResult<Unit>
    {        
        public required int WebshopId { get; set; }
    }
}
