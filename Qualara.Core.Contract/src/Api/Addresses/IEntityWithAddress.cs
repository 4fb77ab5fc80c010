namespace Qualara.Core.Contract.Api.Addresses;

/// <summary>
/// Marks an entity that owns addresses.
/// </summary>
public interface IEntityWithAddress
{
}
