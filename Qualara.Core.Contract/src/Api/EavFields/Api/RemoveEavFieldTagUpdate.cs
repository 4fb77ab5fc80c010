/*
 * Names, by Uuid, the tag to remove. Unlike the add update, TagUuid is not required.
 */
namespace Qualara.Core.Contract.Api.EavFields.Api;

public class RemoveEavFieldTagUpdate : IRemoveEavFieldTagUpdate
{
    public Guid TagUuid { get; init; }
}
