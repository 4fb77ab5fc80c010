/*
 * Holds the data of a finished merge: the merge operation id, the source and target ids, the
 * creating user, the tenant and the messaging envelope fields. It adds Description, TableName and
 * UpdatedIdsDescription to the members that ActorMergeMessage carries.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Actors.Web.ServiceClients;

/// <summary>
/// Message emitted when an actor merge operation has been completed.
/// </summary>
public class ActorMergeCompletedMessage : IMessage
{
  public DateTimeOffset CreatedAt { get; set; }
  public int CreatedByUserId { get; set; }
  public string Description { get; set; }
  public string EventType { get; set; }
  public int FromId { get; set; }
  public int MergeOperationId { get; set; }
  public string SenderModule { get; set; }
  public int SerializedMessageId { get; set; }
  public string TableName { get; set; }
  public TenantDescriptor Tenant { get; set; }
  public int ToId { get; set; }
  public string UpdatedIdsDescription { get; set; }
}
