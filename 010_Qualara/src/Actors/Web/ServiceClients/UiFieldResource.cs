/*
 * A localized resource holding the display name that UiField.DisplayName reads.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("UiFieldResource Id={Id}")]
public class UiFieldResource : ResourceBase<UiFieldResource>
{
	public string DisplayName { get; set; }
}
