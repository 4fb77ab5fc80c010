/*
 * Command that requests an X report for the single cash register given by CashRegisterId.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GenerateXReportCommand : ICommand, IRequest
    {
        public required int CashRegisterId { get; set; }
    }
}
