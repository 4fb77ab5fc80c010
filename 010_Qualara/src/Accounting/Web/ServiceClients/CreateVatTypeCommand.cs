/*
 * Command with an int result for a new VAT type, requiring a code and a display name.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreateVatTypeCommand : ICommandWithResult<int>
{
    public CreateVatTypeCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<VatType>>();
    }

    public required string Code { get; set; }

    public required string DisplayName { get; set; }

    public List<IModelUpdateContract<VatType>> ModelUpdates { get; set; }

    /// <summary>
    /// Wrapped in Optional so the unit can be omitted instead of given.
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }
}
