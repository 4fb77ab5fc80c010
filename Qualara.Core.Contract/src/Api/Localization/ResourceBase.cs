using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.Localization;

/// <summary>
/// Элемент набора значений ресурса для какого-либо языка.
/// </summary>
/// <typeparam name="T">Тип ресурса.</typeparam>
public abstract class ResourceBase<T> : IDomainEntity, IResourceItem where T : ResourceBase<T>
{
    public int Id { get; set; }

    /// <summary>
    /// Идентификатор культуры. Двухбуквенный код языка.
    /// </summary>
    public string CultureName { get; set; }

    /// <summary>
    /// Ignored by Json.NET, so it never appears in the serialized resource.
    /// </summary>
    [JsonIgnore]
    public int OwnerId { get; set; }
}
