/*
 * One custom data field placed on a task type's UI, with its required flag and display order.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskUiField
{
    public IDataField Field { get; set; } = null!;
    public int Id { get; set; }
    public bool IsRequired { get; set; }
    public int Order { get; set; }
}
