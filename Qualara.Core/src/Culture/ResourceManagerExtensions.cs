/*
 * Reads a localized string in Danish or English, regardless of the current UI culture. The
 * resource key is the name of the property in the given expression, so callers pass a lambda over
 * a resource property. A missing key throws instead of returning null.
 */
using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.Reflection;
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Resources;

namespace Qualara.Core.Culture
{
    public static class ResourceManagerExtensions
    {
        public static String GetInDanish(this ResourceManager resourceManager, Expression<Func<string>> keyExpression)
        {
            var cultureInfo = LocalizationInfo.GetDanishCultureInfo();
            return GetInCulture(resourceManager, keyExpression, cultureInfo);
        }

        public static String GetInEnglish(this ResourceManager resourceManager, Expression<Func<string>> keyExpression)
        {
            var cultureInfo = LocalizationInfo.GetEnglishCultureInfo();
            return GetInCulture(resourceManager, keyExpression, cultureInfo);
        }

        static string GetInCulture(ResourceManager resourceManager, Expression<Func<string>> keyExpression, CultureInfo culture)
        {
            // Example: () => Resources.Title resolves to the key Title.
            var resourceKey = ReflectionUtil.GetPropertyName(keyExpression);
            var resource = resourceManager.GetString(resourceKey, culture);

            // GetString falls back through parent cultures, so null means the key exists in none
            // of them, and that case is reported as ArgumentOutOfRangeException naming the key.
            if (resource == null)
                throw new ArgumentOutOfRangeException($"No resources with key '{resourceKey}'");

            return resource;
        }
    }
}
