/*
 * Reports whether a sales order item can be converted into a sale, together with the status codes
 * behind that answer.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Financial.Web.ServiceClients;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SalesOrderItemForSaleStatusRecord {
        public bool CanBeConverted { get; set; }
        public SalesOrderItem SalesOrderItem { get; set; }
        public IList<SalesOrderItemForSaleStatusCode> StatusCodes { get; set; }

        /// <summary>
        /// StatusCodes starts empty, so an item with no codes still has a list to read.
        /// </summary>
        public SalesOrderItemForSaleStatusRecord() {
            StatusCodes = new List<SalesOrderItemForSaleStatusCode>();
        }
    }
}
