/*
 * Command adding one product to the sales order given by SalesOrderId; only Product and
 * SalesOrderId are required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddProductToSalesOrderCommand : ICommand, IRequest
    {
        /// <summary>
        /// The unit, quantity and variant are wrapped in Optional, unlike the two required members.
        /// </summary>
        public Optional<int> OrganizationalUnitId { get; set; }
        public required ProductDescriptorParameter Product { get; set; }
        public Optional<decimal> Quantity { get; set; }
        public required int SalesOrderId { get; set; }
        public Optional<int> VariantId { get; set; }
    }
}
