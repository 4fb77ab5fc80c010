/*
 * A catalog model whose display text comes from localized resources and whose values are kept in a
 * list.
 */
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.Catalogs.Web.ServiceClients
{
	[DebuggerDisplay("SimpleCatalog Id={Id} SystemName={SystemName}")]
	public class SimpleCatalog : LocalizableBase<CatalogResource>
	{
		public IList<SimpleCatalogValue> CatalogValues {get; set;}
		public string Description
		{
			get
			{
				// Because of the null-conditional, Description and DisplayName are null, not an
				// exception, when no localized or default resource is found.
				return GetLocalizedOrDefault()?.Description;
			}
		}
		public string DisplayName
		{
			get
			{
				return GetLocalizedOrDefault()?.DisplayName;
			}
		}
		public int Id {get; set;}
		public bool IsAddingValueFromUserUiPossible {get; set;}
		public bool IsEnabled {get; set;}
		public bool IsSystem {get; set;}
		public string SystemName {get; set;}
		public CatalogValuesSortKind ValuesSortKind {get; set;}

		public SimpleCatalog()
		{
			// The list starts empty, so callers can add values without a null check.
			CatalogValues = new List<SimpleCatalogValue>();
		}
	}

}
