using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Actors.Web.ServiceClients;

/// <summary>
/// Message emitted when an ActorGroup model is deleted.
/// </summary>
public class ActorGroupDeleted : IMessage
{
  /// <summary>
  /// Only the id of the deleted group is carried, not the group itself.
  /// </summary>
  public int ActorGroupId { get; set; }
  public DateTimeOffset CreatedAt { get; set; }
  /// <summary>
  /// Tenant tells which tenant the deletion belongs to; the other members are IMessage envelope
  /// data.
  /// </summary>
  public string EventType { get; set; }
  public string SenderModule { get; set; }
  public int SerializedMessageId { get; set; }
  public TenantDescriptor Tenant { get; set; }
}
