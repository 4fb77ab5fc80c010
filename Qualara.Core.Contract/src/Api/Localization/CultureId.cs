using System.Globalization;

namespace Qualara.Core.Contract.Api.Localization;

/// <summary>
/// Идентификатор культуры. Ключ языка для перевода названия элемента модели видимого конечным пользователям.
/// В настоящее время является двухбуквенным кодом языка по ISO 639-1.
/// </summary>
public static class CultureId
{
    /// <summary>
    /// Throws CultureNotFoundException for a name the runtime does not know.
    /// </summary>
    public static string Of(string twoLetterIsoLanguageName) => Of(new CultureInfo(twoLetterIsoLanguageName));

    /// <summary>
    /// Regional cultures reduce to their language, so "da-DK" gives "da".
    /// </summary>
    public static string Of(CultureInfo cultureInfo) => cultureInfo.TwoLetterISOLanguageName;

    /// <summary>
    /// Fallback culture id used when a resource for the requested language is missing.
    /// </summary>
    internal static readonly string DefaultCultureId = Of(LocalizationInfo.EnglishLanguage);
}
