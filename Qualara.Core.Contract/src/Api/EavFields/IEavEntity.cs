namespace Qualara.Core.Contract.Api.EavFields;

/// <summary>
/// Marks an entity that carries EAV field values.
/// </summary>
public interface IEavEntity
{
}
