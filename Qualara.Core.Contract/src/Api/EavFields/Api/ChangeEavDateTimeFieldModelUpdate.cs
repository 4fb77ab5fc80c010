/*
 * Sets a date-time field's kind. Kind is a plain enum, so it is 0 when not set.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;
 
namespace Qualara.Core.Contract.Api.EavFields.Api;

public class ChangeEavDateTimeFieldModelUpdate : IChangeEavDateTimeFieldModelUpdate
{
    public DateTimeFieldKind Kind { get; init; }
}
