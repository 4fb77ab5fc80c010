/*
 * Describes one column of a role grid layout: its order, its width, and the predefined property or
 * EAV field it shows. Its display name is read from localized resources.
 */
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorGridColumn Id={Id}")]
public class ActorGridColumn : LocalizableBase<ActorGridColumnResource>
{
  /// <summary>
  /// The null-conditional access yields null when GetLocalizedOrDefault returns null, instead of
  /// throwing.
  /// </summary>
  public string DisplayName => GetLocalizedOrDefault()?.DisplayName;

  public int Id { get; set; }
  public int Order { get; set; }
  public ActorPredefinedPropertyOrEav Property { get; set; }
  public RoleGridLayout RoleGridLayout { get; set; }
  public int RoleGridLayoutId { get; set; }
  public Width Width { get; set; }
}
