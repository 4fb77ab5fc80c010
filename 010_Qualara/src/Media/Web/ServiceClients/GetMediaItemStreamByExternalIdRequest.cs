using Qualara.Core.Contract.Api.Requests;
using System;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get the stream of the media item (i.e. the actual file content). Used also for public access (e.g. embedding).
/// </summary>
public class GetMediaItemStreamByExternalIdRequest : IRequest
{
  /// <summary>
  /// The id of the media item to retrieve.
  /// </summary>
  public required Guid Id { get; set; }

  /// <summary>
  /// The tenant of the media item to retrieve.
  /// </summary>
  public required string Tenant { get; set; }
}
