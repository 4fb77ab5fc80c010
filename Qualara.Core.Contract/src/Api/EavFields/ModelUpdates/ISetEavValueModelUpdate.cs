/*
 * Defines the base update that names an EAV field by FieldSystemName and the typed updates built
 * on it, each adding one Value property for its field type. The Int, Options and number-series
 * override updates carry an int, while Memo, String and Url carry a nullable string, so null can
 * be sent as the value. Each interface is marked UsedImplicitly for its members and inheritors.
 */
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface ISetEavValueModelUpdate
{
    /// <summary>
    /// This member is shared by every set-value update here and by the date-time and decimal ones.
    /// </summary>
    string FieldSystemName { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface ISetIntEavValueModelUpdate : ISetEavValueModelUpdate
{
    int Value { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface ISetMemoEavFieldValueModelUpdate : ISetEavValueModelUpdate
{
    string? Value { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface ISetOptionsEavValueModelUpdate : ISetEavValueModelUpdate
{
    int Value { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface ISetStringEavValueModelUpdate : ISetEavValueModelUpdate
{
    string? Value { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface ISetUrlEavValueModelUpdate : ISetEavValueModelUpdate
{
    string? Value { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface IOverrideNumberSeriesEavValueModelUpdate : ISetEavValueModelUpdate
{
    int Value { get; set; }
}
