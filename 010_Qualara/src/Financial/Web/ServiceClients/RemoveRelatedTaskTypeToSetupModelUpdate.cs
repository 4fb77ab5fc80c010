// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes the related task type named by RelatedTaskTypeId from a task type setup.
/// </summary>
public class RemoveRelatedTaskTypeToSetupModelUpdate : IModelUpdateContract<SalesOrderTaskTypeSetup>
{
    public required int RelatedTaskTypeId { get; set; }
}
