/*
 * Holds one shared, read-only FeatureName for the base catalogs feature.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Catalogs.Web.ServiceClients
{
	public static class CatalogsFeatureNames
	{
		public static readonly FeatureName Catalogs_BaseCatalogs = new FeatureName("Catalogs", "Catalogs.BaseCatalogs");
	}
}
