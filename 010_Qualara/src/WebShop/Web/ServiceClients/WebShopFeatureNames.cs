/*
 * Declares the feature name that identifies the basic web shop feature.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.WebShop.Web.ServiceClients
{
    public static class WebShopFeatureNames
    {
        #region Fields

        public static readonly FeatureName WebShop_BasicWebShop = new("WebShop", $"{nameof(WebShop)}.BasicWebShop");

        #endregion
    }
}
