/*
 * Entity form of a task UI field, keeping the field id next to the field object, plus the required
 * flag and order. The debugger view shows the id and the field's system name.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay($$"""{{nameof(TaskUiFieldEntity)}} {{nameof(Id)}}={{{nameof(Id)}}} Field={{{nameof(Field)}}.{{nameof(Field.SystemName)}}}""")]
public class TaskUiFieldEntity
{
    public IDataField Field { get; set; } = null!;
    public int FieldId { get; set; }
    public int Id { get; set; }
    public bool IsRequired { get; set; }
    public int Order { get; set; }
}
