/*
 * Summary of a cash register's transactions: nullable first and last dates, an emptiness flag and
 * a median daily count.
 */
using System;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AggregatedCashRegisterTransactionsData
    {
        public DateTimeOffset? FirstTransactionDate { get; set; }
        public bool IsEmpty { get; set; }
        public DateTimeOffset? LastTransactionDate { get; set; }
        public int MedianTransactionsPerDay { get; set; }
    }
}
