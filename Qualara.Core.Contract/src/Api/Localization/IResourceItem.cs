/*
 * A resource entry that has an Id and a culture name.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Localization;

[PublicModel]
public interface IResourceItem
{
    int Id { get; }
    string CultureName { get; }
}
