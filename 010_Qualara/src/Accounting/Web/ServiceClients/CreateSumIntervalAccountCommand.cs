/*
 * Command with an int result for a new sum-interval account: kind, number and display name are
 * required, while description, organizational unit and model updates may be left out.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreateSumIntervalAccountCommand : ICommandWithResult<int>
{
    public CreateSumIntervalAccountCommand()
    {
        // Empty by default, so updates can be added without a null check.
        ModelUpdates = new List<IModelUpdateContract<SumIntervalAccount>>();
    }

    public required AccountKind AccountKind { get; set; }

    public string Description { get; set; }

    public required string DisplayName { get; set; }

    public List<IModelUpdateContract<SumIntervalAccount>> ModelUpdates { get; set; }

    public required int Number { get; set; }

    /// <summary>
    /// Optional, so the unit can be omitted.
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }
}
