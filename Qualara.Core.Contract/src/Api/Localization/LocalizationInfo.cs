/*
 * Language codes the system supports, with English as the default, plus helpers that build a new
 * CultureInfo for each language on every call.
 */
using System.Collections.Generic;
using System.Globalization;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Localization;

/// <summary>
/// Данные, связанные с локализацией.<br />
/// Выгружается для всех клиентов.
/// </summary>
[PublicModel]
public static class LocalizationInfo
{
    public const string EnglishLanguage = "en";
    public const string DanishLanguage = "da";

    public const string DefaultLanguage = EnglishLanguage;

    /// <summary>
    /// Stored as a HashSet behind a read-only interface, so membership checks by code take constant
    /// time.
    /// </summary>
    public static readonly IReadOnlyCollection<string> SupportedLanguages = new HashSet<string>
    {
        EnglishLanguage,
        DanishLanguage
    };

    public static CultureInfo GetDanishCultureInfo()
    {
        return new CultureInfo(DanishLanguage);
    }

    public static CultureInfo GetEnglishCultureInfo()
    {
        return new CultureInfo(EnglishLanguage);
    }
}
