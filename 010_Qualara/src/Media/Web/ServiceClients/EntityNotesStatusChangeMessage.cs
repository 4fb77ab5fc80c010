using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Contains information indicating that the status of one or more EntityNotes has changed.
/// </summary>
public class EntityNotesStatusChangeMessage : IMessage
{
  /// <summary>
  /// Creation date of this message.
  /// </summary>
  public DateTimeOffset CreatedAt
  {
    // Time the message was created, not the time the note changed.
    get;
    set;
  }

  /// <summary>
  /// Get or set the EventType.
  /// </summary>
  public string? EventType
  {
    get;
    set;
  }

  /// <summary>
  /// Get or set the status change notifications.
  /// </summary>
  public List<EntityNotesStatusChangeNotification> Notifications
  {
    // Starts empty so senders can append notifications; a single message may carry several of
    // them.
    get;
    set;
  }

  /// <summary>
  /// Module sending this message.
  /// </summary>
  public string? SenderModule
  {
    get;
    set;
  }

  /// <summary>
  /// Get or set the SerializedMessageId.
  /// </summary>
  public int SerializedMessageId
  {
    // Int id of the serialized message; 0 when never assigned.
    get;
    set;
  }

  /// <summary>
  /// Get or set the Tenant.
  /// </summary>
  public TenantDescriptor? Tenant
  {
    // Nullable tenant; receivers must handle a message that has no tenant.
    get;
    set;
  }

  /// <summary>
  /// Constructor for EntityNotesStatusChangeMessage.
  /// </summary>
  public EntityNotesStatusChangeMessage()
  {
    // Initialized so Notifications is non-null on a newly built message.
    Notifications = new List<EntityNotesStatusChangeNotification>();
  }
}
