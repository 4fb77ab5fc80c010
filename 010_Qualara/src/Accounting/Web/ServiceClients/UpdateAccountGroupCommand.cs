/*
 * Command updating one account group by EntityId; unlike similar commands, its ModelUpdates list
 * is required and gets no default.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateAccountGroupCommand: ICommand
{
    public required int EntityId { get; set; }

    public required IList<IModelUpdateContract<AccountGroup>> ModelUpdates { get; set; }
}
