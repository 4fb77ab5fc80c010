/*
 * Provides one static readonly feature name, built once from two strings and shared by all
 * callers.
 */
namespace Qualara.Media.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.System;

	public static class MediaFeatureNames
	{
		public static readonly FeatureName Media_BasicMedia = new FeatureName("Media", "Media.BasicMedia");
	}
}
