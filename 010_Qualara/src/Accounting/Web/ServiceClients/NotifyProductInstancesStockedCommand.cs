/*
 * Command reporting a batch of stocked product instances; as a plain ICommand it returns no
 * result.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class NotifyProductInstancesStockedCommand : ICommand, IRequest
    {
        public required IList<StockedProductInstance> Instances { get; set; }
    }
}
