/*
 * A command naming one webshop category by a required id, with a Unit result that carries no data.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class DeleteWebshopCategoryCommand : ICommandWithResult<Unit>
    {
        public required int WebshopCategoryId { get; set; }        
    }
}
