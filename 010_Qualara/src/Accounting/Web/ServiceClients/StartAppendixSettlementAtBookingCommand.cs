/*
 * Lists, by their required ids, the appendices for which settlement at booking starts.
 */
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class StartAppendixSettlementAtBookingCommand : ICommand
    {
        public required IList<int> AppendixIds { get; set; }
    }
}
