/*
 * Command with two Optional parts, ordered task ids and a list of general task updates; neither is
 * required.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateGeneralTasksCommand : ICommand
    {
        public Optional<IList<int>> OrderedTaskIds { get; set; }

        public Optional<IList<IGeneralTaskUpdate>> Updates { get; set; }
    }
}
