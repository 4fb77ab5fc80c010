/*
 * Exposes a settable resource collection; T must derive from ResourceBase<T>.
 */
namespace Qualara.Core.Contract.Api.Localization;

public interface ILocalizableBase<T>
    where T : ResourceBase<T>
{
    ResourceCollection<T> Resources { get; set; }
}
