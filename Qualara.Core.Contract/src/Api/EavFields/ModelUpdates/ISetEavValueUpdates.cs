/*
 * Adds the date-time and decimal set-value updates, each pairing the inherited FieldSystemName
 * with a non-nullable Value.
 */
using System;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface ISetDateTimeEavValueModelUpdate : ISetEavValueModelUpdate
{
    /// <summary>
    /// DateTimeOffset keeps the offset along with the instant.
    /// </summary>
    DateTimeOffset Value { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface ISetDecimalEavValueModelUpdate : ISetEavValueModelUpdate
{
    decimal Value { get; set; }
}
