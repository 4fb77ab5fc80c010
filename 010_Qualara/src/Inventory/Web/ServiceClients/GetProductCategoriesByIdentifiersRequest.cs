/*
 * Looks up product categories by a required list of string identifiers.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductCategoriesByIdentifiersRequest : IRequest
    {
        public required IList<string> Identifiers { get; set; }
    }
}
