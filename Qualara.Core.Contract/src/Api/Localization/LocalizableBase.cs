using System;
using System.Globalization;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Localization;

/// <summary>
/// Определяет сущность, состоящую из наборов значений указанного ресурса для каждого языка,
/// где текущим является ресурс на языке, определённым свойством CultureInfo.CurrentUICulture. <br />
/// Резервный язык -– английский (en).
/// </summary>
/// <typeparam name="T">Ресурс, определяющий свойства для каждого языка</typeparam>
public abstract class LocalizableBase<T> : ILocalizableBase<T> where T : ResourceBase<T>
{
    /// <summary>
    /// Defaults to an empty collection so lookups never start from a null list.
    /// </summary>
    [PublicModelProperty(ApiClient = ApiClient.AllExceptCSharp, SkipGeneration = BooleanOption.True)]
    public ResourceCollection<T> Resources { get; set; } = new();

    /// <summary>
    /// Keys by the two-letter language, so "en-GB" and "en" update the same resource.
    /// </summary>
    protected T UpsertLocalized(string cultureName, Func<string, T> create, Action<T> update)
    {
        return Resources.Upsert(CultureId.Of(cultureName), create, update);
    }

    protected T GetLocalizedOrDefault()
    {
        // Falls back to English, then to the first resource, then null when none exist.
        return Resources.GetOrDefaultWith(CurrentCultureId());
    }

    protected string GetLocalizedPropertyOrDefault(Func<T, string> propertyGetter)
    {
        // Skips resources whose property is null or empty and tries the next fallback.
        return Resources.GetPropertyOrDefaultWith(CurrentCultureId(), propertyGetter);
    }

    protected static string CurrentCultureId() => CultureId.Of(CultureInfo.CurrentUICulture);
}
