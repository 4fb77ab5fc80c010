/*
 * Temporarily switches the current UI culture and restores the previous one on Dispose, for use in
 * a using block. Start takes a culture name, and StartDanish passes da.
 */
using System;
using System.Globalization;

namespace Qualara.Core.Culture
{
    public class ServerLanguageScope : IDisposable
    {
        private readonly CultureInfo _storedCulture;

        private ServerLanguageScope(string serverLanguage)
        {
            // The culture is saved before switching so that Dispose can restore it; nested scopes
            // must be disposed in reverse order.
            _storedCulture = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = ResolveServerCulture(serverLanguage);
        }

        CultureInfo ResolveServerCulture(string language)
        {
            // A null, empty or whitespace name keeps the current culture. An unknown name makes
            // the CultureInfo constructor throw CultureNotFoundException.
            if(!String.IsNullOrWhiteSpace(language))
            {
                return new CultureInfo(language);
            }
            
            return CultureInfo.CurrentUICulture;
        }

        public void Dispose()
        {
            CultureInfo.CurrentUICulture = _storedCulture;
        }

        public static ServerLanguageScope Start(string serverLanguage)
        {
            return new ServerLanguageScope(serverLanguage);
        }

        public static ServerLanguageScope StartDanish()
        {
            return Start("da");
        }
    }
}
