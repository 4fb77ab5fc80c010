/*
 * A command naming one webshop category and a MoveDirection; its result type is Unit, so a
 * successful call yields no data payload.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class  ChangeCategoryDisplayOrderCommand : ICommandWithResult<Unit>
    {
        public required MoveDirection MoveDirection { get; set; }
        public required int WebshopCategoryId { get; set; }        
    }
}
