/*
 * Model update for a SalesOrderTypeField that carries a required list of UuidToOrder pairs, which
 * set the order of the field's products.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSalesOrderTypeFieldProductsOrderUpdate : IModelUpdateContract<SalesOrderTypeField>
    {
        public required IList<UuidToOrder> Orders { get; set; }
    }
}
