/*
 * Command to create a financial custom field, returning an int, from a required display name,
 * field type system name and system name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;

using System.Collections.Generic;

#nullable enable

namespace Qualara.Financial.Web.ServiceClients;

public class CreateFinancialCustomFieldCommand : ICommandWithResult<int>
{
    public required string DisplayName { get; set; }

    public required string FieldTypeSystemName { get; set; }

    /// <summary>
    /// The empty collection expression makes it start empty.
    /// </summary>
    public List<IModelUpdateContract<IDataField>> ModelUpdates { get; set; } = [];

    public required string SystemName { get; set; }
}
