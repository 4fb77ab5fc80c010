/*
 * Records one product instance rental on a sales order. The busy range, rented range, customer
 * subscription and instance id must all be set in the initializer.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderProductInstanceRental Id={Id}")]
    public class SalesOrderProductInstanceRental
    {
        /// <summary>
        /// No check here orders the From and To values or relates the busy range to the rented one.
        /// </summary>
        public required DateTimeOffset BusyFrom { get; set; }

        public required DateTimeOffset BusyTo { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public required CustomerSubscription CustomerSubscription { get; set; }

        public int Id { get; set; }

        public required int ProductInstanceId { get; set; }

        public required DateTimeOffset RentedFrom { get; set; }

        public required DateTimeOffset RentedTo { get; set; }

        public SalesOrder? SalesOrder { get; set; }
    }
}
