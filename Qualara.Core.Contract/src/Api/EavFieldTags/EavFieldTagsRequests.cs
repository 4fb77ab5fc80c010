/*
 * Request and command shapes for creating, reading, updating and deleting EAV field tags. Each
 * class only carries input and implements its matching contract interface.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Api.EavFieldTags;

public class CreateEavFieldTagCommand : ICreateEavFieldTagCommand
{
    public required string DisplayName { get; init; }

    
    /// <summary>
    /// The UUID on the unit for this field tag
    /// </summary>
    /// <remarks>Only use this for seeding</remarks>
    public Optional<Guid> Uuid { get; init; }
}

public class DeleteEavFieldTagCommand : IDeleteEavFieldTagCommand
{
    public int EntityId { get; init; }
}

[PublicModel]
public class UpdateEavFieldTagCommand : IUpdateEavFieldTagCommand
{
    public int EntityId { get; init; }
    /// <summary>
    /// Optional lets an update tell a display name that was left out apart from one that was sent.
    /// </summary>
    public Optional<string> DisplayName { get; init; }
}

public class GetEavFieldTagsRequest : IGetEavFieldTagsRequest
{
}

public class GetEavFieldTagRequest : IGetEavFieldTagRequest
{
    public int Id { get; set; }
}
