/*
 * Outcome for one sales order: a success flag, a result code, and the order's id and identifier.
 * It also holds the WrongInstance fields and a list of item status records reported as not
 * supported.
 */
using System.Collections.Generic;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddSalesOrdersToSaleResultItem
    {
        public bool IsSuccess { get; set; }
        public IList<SalesOrderItemForSaleStatusRecord> NotSupportedSalesOrderItemStatusRecords { get; set; }
        public AddSalesOrderToSaleResultCode ResultCode { get; set; }
        public int SalesOrderId { get; set; }
        public string SalesOrderIdentifier { get; set; }
        public int WrongInstanceId { get; set; }
        public string WrongInstanceSerialNumber { get; set; }

        /// <summary>
        /// NotSupportedSalesOrderItemStatusRecords starts as an empty list, so it is never null
        /// unless a caller assigns null.
        /// </summary>
        public AddSalesOrdersToSaleResultItem()
        {
            NotSupportedSalesOrderItemStatusRecords = new List<SalesOrderItemForSaleStatusRecord>();
        }
    }
}
