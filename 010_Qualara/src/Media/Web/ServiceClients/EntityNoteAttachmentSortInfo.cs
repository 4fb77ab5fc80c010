using Qualara.Core.Contract.Api;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>The search sort info.</summary>
public class EntityNoteAttachmentSortInfo
{
  /// <value>Enum of EntityNoteAttachmentSortProperty</value>
  public required EntityNoteAttachmentSortProperty Property { get; set; }
  /// <value>Enum of SortDirection: Ascending, Descending</value>
  public required SortDirection SortDirection { get; set; }
}
