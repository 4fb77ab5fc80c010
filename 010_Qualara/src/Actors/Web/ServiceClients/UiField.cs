/*
 * A layout field placed in a column at a given order within a LayoutToGroup owner. DisplayName
 * reads the localized resource and is null when none comes back.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("UiField Id={Id}")]
public class UiField : LocalizableBase<UiFieldResource>
{
	public LayoutItemColumn Column { get; set; }

	public string DisplayName => GetLocalizedOrDefault()?.DisplayName!;

	public IDataField Field { get; set; }

	public int Id { get; set; }

	public int Order { get; set; }

	public LayoutToGroup Owner { get; set; }
}
