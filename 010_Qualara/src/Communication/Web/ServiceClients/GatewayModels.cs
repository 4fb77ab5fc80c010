using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Command for assigning organizational units to incoming accounting emails.
/// </summary>
public class AssignOrganizationalUnitsToAccountingIncomingEmailsCommand : ICommand
{
  /// <summary>
  /// Required, so an initializer must set it. Each entry pairs one metadata record with one
  /// organizational unit.
  /// </summary>
  public required IList<AccountingMetadataRecordIdWithOrganizationalUnitIdModel> MetadataRecordIdWithOrganizationalUnitIdModels { get; set; }
}

public class AccountingMetadataRecordIdWithOrganizationalUnitIdModel
{
  public int MetadataRecordId { get; set; }
  public int OrganizationalUnitId { get; set; }
}

/// <summary>
/// Command to add log entry to incoming email message.
/// </summary>
public class AddIncomingEmailMessageLogEntryCommand : ICommand
{
  /// <summary>
  /// Both members are required, so the message text and the target message id must be set in the
  /// initializer.
  /// </summary>
  public required string LogMessage { get; set; }
  public required int MessageId { get; set; }
}

/// <summary>
/// Command for approving the incoming email message.
/// </summary>
public class ApproveIncomingEmailMessageCommand : ICommand
{
  public required int IncomingEmailMessageId { get; set; }
}

/// <summary>
/// Client model for adding auto processing sender email update.
/// </summary>
public class AddAutoProcessingSenderEmailUpdate :
  IModelUpdateContract<IncomingEmailInbox>
{
  /// <summary>
  /// Update contract applied to an IncomingEmailInbox; the address is required.
  /// </summary>
  public required string Address { get; set; }
}

/// <summary>
/// Client model for adding incoming email message category update.
/// </summary>
public class AddIncomingEmailMessageCategoryModelUpdate :
  IModelUpdateContract<IncomingEmailMessage>
{
  /// <summary>
  /// Update contract applied to an IncomingEmailMessage, adding the category with this id.
  /// </summary>
  public required int CategoryId { get; set; }
}
