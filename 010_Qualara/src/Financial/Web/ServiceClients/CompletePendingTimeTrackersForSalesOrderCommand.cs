/*
 * Command naming, by a required id, the sales order whose pending time trackers complete.
 */
using Qualara.Core.Contract.Api.Commands;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CompletePendingTimeTrackersForSalesOrderCommand :  ICommand
    {

        public required int SalesOrderId { get; set; }
    }
}
