/*
 * Model update setting a date and time with offset on an EAV field.
 */
using System;

namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class SetDateTimeEavValueModelUpdate : SetEavValueModelUpdateBase, ISetDateTimeEavValueModelUpdate
{
    public DateTimeOffset Value { get; set; }
}
