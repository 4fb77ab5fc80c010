/*
 * Requests product attributes; Ids and IdsToExclude are both Optional, so a request may carry
 * neither, either or both.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAttributesRequest : IRequest
    {
        public Optional<IList<int>> Ids { get; set; }

        public Optional<IList<int>> IdsToExclude { get; set; }
    }
}
