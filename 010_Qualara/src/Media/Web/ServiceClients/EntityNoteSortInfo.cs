using Qualara.Core.Contract.Api;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>The search sort info.</summary>
public class EntityNoteSortInfo
{
  /// <value>Enum of EntityNoteSortProperty</value>
  public required EntityNoteSortProperty Property { get; set; }
  /// <value>Enum of SortDirection: Ascending, Descending</value>
  public required SortDirection SortDirection { get; set; }
}
