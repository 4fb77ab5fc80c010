/*
 * Batch form of the identifier lookup: a required list of string identifiers, optionally scoped to
 * one organization unit.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInfosByIdentifiersRequest: IRequest
    {
        public required IList<string> Identifiers { get; set; }
        public Optional<int> OrganizationUnitId { get; set; }
    }
}
