/*
 * Command with an int result for a new sum-from account: kind, number and display name are
 * required, while description, organizational unit and model updates may be left out.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreateSumFromAccountCommand : ICommandWithResult<int>
{
    public CreateSumFromAccountCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<SumFromAccount>>();
    }

    public required AccountKind AccountKind { get; set; }

    /// <summary>
    /// Not required, so it stays null unless the caller sets it.
    /// </summary>
    public string Description { get; set; }

    public required string DisplayName { get; set; }

    public List<IModelUpdateContract<SumFromAccount>> ModelUpdates { get; set; }

    public required int Number { get; set; }

    /// <summary>
    /// Optional, so a caller can leave the unit unset.
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }
}
