/*
 * Command with an int result for a new text account, shaped like the sum account commands:
 * required kind, number and display name, optional description and unit.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreateTextAccountCommand : ICommandWithResult<int>
{
    public CreateTextAccountCommand()
    {
        // Defaults to an empty list rather than null, so updates can be appended directly.
        ModelUpdates = new List<IModelUpdateContract<TextAccount>>();
    }

    public required AccountKind AccountKind { get; set; }

    public string Description { get; set; }

    public required string DisplayName { get; set; }

    public List<IModelUpdateContract<TextAccount>> ModelUpdates { get; set; }

    public required int Number { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }
}
