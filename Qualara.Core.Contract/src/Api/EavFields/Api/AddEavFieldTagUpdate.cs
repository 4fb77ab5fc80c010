/*
 * Model update that names, by its Uuid, a tag to add.
 */
namespace Qualara.Core.Contract.Api.EavFields.Api;

public class AddEavFieldTagUpdate : IAddEavFieldTagUpdate
{
    public required Guid TagUuid { get; init; }
}
