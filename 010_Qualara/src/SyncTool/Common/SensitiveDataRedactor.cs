/*
 * Masks secret values in free text before it is logged. This happens in two passes: key=value
 * pairs as in connection strings first, then quoted JSON properties. Each key is kept and only its
 * value is replaced with ***.
 */
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Common
{
    public static class SensitiveDataRedactor
    {
        private const string RedactedValue = "***";
        /// <summary>
        /// The value may be double-quoted with doubled quotes inside, single-quoted, braced, or run
        /// to the next ';' or line end, so Pwd="a;b" is masked whole; \b keeps keys like MyPassword
        /// from matching.
        /// </summary>
        private static readonly Regex ConnectionStringSecretRegex = new Regex(
            @"(?<prefix>\b(?:password|pwd|access\s*token|token|client\s*secret|secret|api\s*key|account\s*key|shared\s*access\s*signature)\s*=\s*)(?<value>""(?:[^""]|"""")*""|'(?:[^']|'')*'|\{(?:[^}]|}})*\}|[^;\r\n]*)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex JsonSecretRegex = new Regex(
            @"(?<prefix>""(?:password|pwd|accessToken|token|clientSecret|secret|apiKey|accountKey|sharedAccessSignature)""\s*:\s*)""(?:[^""\\]|\\.)*""",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static string Redact(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                // Null comes back as an empty string, an empty string as itself.
                return text ?? string.Empty;
            }
            var redacted = ConnectionStringSecretRegex.Replace(text, match => match.Groups["prefix"].Value + RedactedValue);
            return JsonSecretRegex.Replace(redacted, match => match.Groups["prefix"].Value + "\"" + RedactedValue + "\"");
        }

        /// <summary>
        /// Redacts a single parameter value for logging: values of known secret parameters
        /// (for example 'Password', 'AccessToken') are redacted entirely, everything else
        /// gets general secret redaction applied.
        /// </summary>
        public static string RedactParameterValue(string parameterName, string parameterValue)
        {
            // A blank name skips the name check, and only the general redaction applies.
            if (!string.IsNullOrWhiteSpace(parameterName) && CredentialManager.IsSecretParameterName(parameterName))
            {
                return RedactedValue;
            }
            return Redact(parameterValue);
        }
    }
}
