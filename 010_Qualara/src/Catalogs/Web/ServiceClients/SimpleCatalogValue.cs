/*
 * A single catalog entry with a code, a sort position and an enabled flag, whose text is read from
 * localized resources.
 */
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.Catalogs.Web.ServiceClients
{
	[DebuggerDisplay("SimpleCatalogValue Id={Id}")]
	public class SimpleCatalogValue : LocalizableBase<CatalogValueResource>
	{
		public string Code {get; set;}
		public int Id {get; set;}
		public bool IsEnabled {get; set;}
		public int Order {get; set;}
		public string Value
		{
			get
			{
				// Returns null when no localized or default resource exists.
				return GetLocalizedOrDefault()?.Value;
			}
		}
	}

}
