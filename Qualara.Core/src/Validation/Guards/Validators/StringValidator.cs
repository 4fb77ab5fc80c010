/*
 * Fluent string guards for IVerifiedValue<TTarget, string>. Most public checks describe a rule as
 * an AString spec (required, length limits, patterns, URI shape, search-pattern parts) and pass it
 * to Is. Is runs Matches to gather every broken rule into a VerificationResult, then throws one
 * ArgumentException with the joined message. A few checks test the value directly instead:
 * whitespace, absolute URIs with allowed schemes, and delimiter-separated email lists. Every
 * public check returns early when SkipValidation is set. The IsNullOr and IsNullOrEmptyOr methods
 * switch the chain to a Valid wrapper when the value is absent, so later checks let it through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Qualara.Core.Exceptions;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Search;
using Qualara.Core.Contract;

namespace Qualara.Core.Validation.Guards.Validators
{
    public static class StringValidator
    {

        /// <summary>
        /// Not required: null or blank passes, and only non-blank values are limited to 255
        /// characters.
        /// </summary>
        public static IVerifiedValue<TTarget, string> IsOptionalDisplayName<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            verified.Is(AString.Which.HasMaxLength(255));

             return verified;
        }

        /// <summary>
        /// Same 255-character limit, but null, empty and whitespace-only values are rejected.
        /// </summary>
        public static IVerifiedValue<TTarget, string> IsRequiredDisplayName<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            verified.Is(AString.Which.IsRequired.HasMaxLength(255));

            return verified;
        }

        /// <summary>
        /// spec is reassigned because IsRequired is read as a property that yields the extended
        /// spec. With isRequired false, a null name passes and only the 50-character limit applies.
        /// </summary>
        public static IVerifiedValue<TTarget, string> IsCultureName<TTarget>(this IVerifiedValue<TTarget, string> verified, bool isRequired = true)
        {
            if (verified.SkipValidation){
                return verified;
            }

            var spec = AString.Which.HasMaxLength(50);
            if (isRequired)
            {
                spec = spec.IsRequired;
            }

            verified.Is(spec);

            return verified;
        }

        public static IVerifiedValue<TTarget, string> IsEuropeanArticleNumber<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            // Exactly 13 ASCII digits. Because the spec is not required, a null or blank value
            // passes, while 12 digits or any letter fails.
            verified.Is(AString.Which.MatchesRegExp("^[0-9]{13}$"));

            return verified;
        }

        public static IVerifiedValue<TTarget, string> IsCvr<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            verified.Is(AString.Which.MatchesRegExp(CoreValidationConstants.CvrPattern));

            return verified;
        }

        public static IVerifiedValue<TTarget, string> IsDescription<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            // Optional text capped at 2500 characters.
            verified.Is(AString.Which.HasMaxLength(2500));

            return verified;
        }
        public static IVerifiedValue<TTarget, string> HasMaxLength255<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            verified.Is(AString.Which.HasMaxLength(255));

            return verified;
        }

        /// <summary>
        /// Required, at most 100 characters, and limited to ASCII letters, digits, dots and
        /// underscores. 'my_name.v2' passes; 'my name' fails on the space.
        /// </summary>
        public static IVerifiedValue<TTarget, string> IsSystemName<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            verified.Is(AString.Which.IsRequired.HasMaxLength(100).MatchesRegExp(
                            "^[._a-zA-Z0-9]*$"));

            return verified;
        }

        /// <summary>
        /// Optional value limited to maxLength characters; null and blank values are not measured.
        /// </summary>
        public static IVerifiedValue<TTarget, string> HasMaxLength<TTarget>(this IVerifiedValue<TTarget, string> verified, int maxLength)
        {
            if (verified.SkipValidation){
                return verified;
            }

            verified.Is(AString.Which.HasMaxLength(maxLength));

            return verified;
        }

        /// <summary>
        /// Unlike IsNullOrEmptyOr, a non-null value, even an empty one, is rewrapped with
        /// forceValid false rather than returned as is. Null moves the chain to a Valid wrapper, so
        /// later checks accept it.
        /// </summary>
        public static IVerifiedValue<TTarget, string> IsNullOr<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return VerifiedValue.Valid<TTarget, string>(verified.Target, verified.Name);
            }

            if (verified.Value != null)
            {
                return VerifiedValue.With(verified.Target, verified.Name, verified.Value, forceValid: false);
            }

            return VerifiedValue.Valid<TTarget, string>(verified.Target, verified.Name);
        }

        /// <summary>
        /// Required identifier of at most 100 characters; IsOptionalIdentifier below keeps the
        /// limit but accepts null or blank.
        /// </summary>
        public static IVerifiedValue<TTarget, string> IsIdentifier<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            verified.Is(AString.Which.IsRequired.HasMaxLength(100));

            return verified;
        }

        public static IVerifiedValue<TTarget, string> IsOptionalIdentifier<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            verified.Is(AString.Which.HasMaxLength(100));

            return verified;
        }

        /// <summary>
        /// Required, at most 255 characters, and SearchFilter must find at least one sub-pattern in
        /// it.
        /// </summary>
        public static IVerifiedValue<TTarget, string> IsSearchPattern<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            verified.Is(AString.Which.IsRequired.HasMaxLength(255).IsNotEmptySearchPattern);

            return verified;
        }

        /// <summary>
        /// Both this and IsNotEmptyOrWhiteSpace reject null as well as empty and whitespace-only
        /// text, through the same private check.
        /// </summary>
        public static IVerifiedValue<TTarget, string> IsNotNullOrWhiteSpace<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            verified.EnsureNotNullOrWhiteSpace();
            return verified;
        }

        public static IVerifiedValue<TTarget, string> IsNotEmptyOrWhiteSpace<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            verified.EnsureNotNullOrWhiteSpace();
            return verified;
        }

        /// <summary>
        /// Does not look at SkipValidation; callers check it first.
        /// </summary>
        private static void EnsureNotNullOrWhiteSpace<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (string.IsNullOrWhiteSpace(verified.Value))
            {
                throw ValidationExceptions.Argument(verified.Name, $"{verified.Name} is null or whitespace");
            }
        }

        /// <summary>
        /// Entry point for the AString-based checks. All rule failures are reported together in one
        /// exception, e.g. a required empty value named Title gives 'Title: is empty'. The
        /// exception has no parameter name; the name appears only in the message.
        /// </summary>
        public static IVerifiedValue<TTarget, string> Is<TTarget>(this IVerifiedValue<TTarget, string> verified, AString aString)
        {
            if(verified.SkipValidation)
                return verified;

            VerificationResult result = verified.Matches(aString);
            if (result.HasErrors)
            {
                throw ValidationExceptions.Argument(result.ToErrorMessage());
            }

            return verified;
        }

        /// <summary>
        /// Null or unparsable text throws. A parsed Uri must then use one of uriSchemes; if none
        /// are given, any scheme passes. The public wrappers below rely on the SkipValidation check
        /// here.
        /// </summary>
        private static IVerifiedValue<TTarget, string> IsUri<TTarget>(this IVerifiedValue<TTarget, string> verified, UriKind uriKind,
                                                                      params string[] uriSchemes)
        {
            if(verified.SkipValidation)
                return verified;

            if (!Uri.TryCreate(verified.Value, uriKind, out Uri uri))
            {
                throw ValidationExceptions.Argument(verified.Name, $"{verified.Name} is not an {uriKind} Uri");
            }

            if (uriSchemes.Length > 0 && !uriSchemes.Contains(uri.Scheme))
            {
                throw ValidationExceptions.Argument(verified.Name, $"{verified.Name} uri has an invalid scheme");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, string> IsHttpsUri<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            return verified.IsUri(UriKind.Absolute, Uri.UriSchemeHttps);
        }

        public static IVerifiedValue<TTarget, string> IsHttpUri<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            return verified.IsUri(UriKind.Absolute, Uri.UriSchemeHttp);
        }

        public static IVerifiedValue<TTarget, string> IsHttpOrHttpsUri<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            // Accepts absolute URIs whose scheme is either http or https.
            return verified.IsUri(UriKind.Absolute, Uri.UriSchemeHttp, Uri.UriSchemeHttps);
        }

        public static IVerifiedValue<TTarget, string> IsEmail<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            // Required, so null or blank fails; the value must then match
            // RegularExpressions.EmailRegex.
            verified.Is(AString.Which.IsRequired.MatchesRegExp(RegularExpressions.EmailRegex));

            return verified;
        }

        public static IVerifiedValue<TTarget, string> IsWellFormedUri<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            // The absolute form is checked by Uri.IsWellFormedUriString; null or blank passes
            // because the spec is not required.
            verified.Is(AString.Which.IsWellFormedUri);

            return verified;
        }

        public static IVerifiedValue<TTarget, string> IsWellFormedRelativeUri<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            // Relative counterpart: an absolute URI string fails here.
            verified.Is(AString.Which.IsWellFormedRelativeUri);

            return verified;
        }

        /// <summary>
        /// Null or empty switches the chain to a Valid wrapper. Any other value, including
        /// whitespace, returns the same wrapper unchanged, so later checks still run on it.
        /// </summary>
        public static IVerifiedValue<TTarget, string> IsNullOrEmptyOr<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            if (string.IsNullOrEmpty(verified.Value))
            {
                return VerifiedValue.Valid<TTarget, string>(verified.Target, verified.Name);
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, string> IsEmptyOr<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            // Alias with identical behaviour.
            return verified.IsNullOrEmptyOr();
        }

        /// <summary>
        /// Terminal check with no return value: any content, even a single space, throws. The
        /// message names the value, but no parameter name is set.
        /// </summary>
        public static void IsNullOrEmpty<TTarget>(this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return;
            }

            if (!string.IsNullOrEmpty(verified.Value))
            {
                throw ValidationExceptions.Argument($"'{verified.Name}' is not empty");
            }
        }

        /// <remarks>
        ///     <para><c>null</c> values are considered valid.</para>
        /// </remarks>
        /// <param name="aString"><seealso cref="AString" /> definition against which to verify.</param>
        /// <param name="verified">value being verified</param>
        public static VerificationResult Matches<TTarget>(this IVerifiedValue<TTarget, string> verified, AString aString)
        {
            var value = verified.Value;
            AString.IStringSpec spec = aString;

            var errors = new List<string>();

            // The required failures exclude each other: a value gets only one of null, empty or
            // whitespace-only. Without Required, none of these is an error.
            if (spec.Required)
            {
                if (value == null)
                {
                    errors.Add("is null");
                }
                else if (value.Length == 0)
                {
                    errors.Add("is empty");
                }
                else if (value.Trim().Length == 0)
                {
                    errors.Add("contains only whitespaces");
                }
            }

            // Every other rule applies only to text with non-whitespace content, so an optional
            // blank value produces no errors at all.
            if (!string.IsNullOrWhiteSpace(value))
            {
                // check only if value is not empty/null

                if (spec.MaxLength.HasValue)
                {
                    // Length counts the untrimmed string, so leading and trailing spaces use up
                    // the limit: '  abc' is 5 characters and fails against a maximum of 4.
                    if (value.Length > spec.MaxLength.Value)
                    {
                        errors.Add($"Maximum allowed length: {spec.MaxLength.Value}");
                    }
                }

                if (spec.MinLength.HasValue)
                {
                    if (value.Length < spec.MinLength.Value)
                    {
                        errors.Add($"Minimum allowed length: {spec.MinLength.Value}");
                    }
                }

                if (!string.IsNullOrWhiteSpace(spec.RegularExpressionPattern))
                {
                    // The pattern text and the prebuilt spec.RegularExpression are independent;
                    // when both are set, the value must match both.
                    verified.MatchesRegex(CachedRegex.For(spec.RegularExpressionPattern), errors);
                }

                verified.MatchesRegex(spec.RegularExpression, errors);

                if (spec.NotEmptySearchPattern)
                {
                    if (SearchFilter.SplitToSubPatterns(value, SubPatternsBehaviour.TakeAll).Count == 0)
                    {
                        errors.Add("Search pattern does not contain meaning parts");
                    }
                }

                if (spec.SearchPatternWithUpTo10SubPatterns)
                {
                    // Counts the sub-patterns the same way and fails when there are more than
                    // SearchFilter.MaxSubPatterns.
                    if (SearchFilter.SplitToSubPatterns(value, SubPatternsBehaviour.TakeAll).Count > SearchFilter.MaxSubPatterns)
                    {
                        errors.Add($"Search pattern is too complex. Max allowed subparts:{SearchFilter.MaxSubPatterns}");
                    }
                }

                if (spec.ValidRegEx)
                {
                    try
                    {
                        // Compiles the value only to see whether it is a valid pattern; the Regex
                        // object itself is discarded.
                        var regEx = new Regex(value);
                    }
                    catch (ArgumentException ex)
                    {
                        errors.Add("RegEx is not valid: " + ex.Message);
                    }
                }

                if (spec.WellFormedUri)
                {
                    if (!Uri.IsWellFormedUriString(value, UriKind.Absolute))
                    {
                        errors.Add($"{verified.Name} is not a well formed uri");
                    }
                }

                if (spec.WellFormedRelativeUri)
                {
                    if (!Uri.IsWellFormedUriString(value, UriKind.Relative))
                    {
                        errors.Add($"{verified.Name} is not a well formed uri");
                    }
                }
            }

            // Errors are returned, not thrown; an empty list means the value passed.
            return new VerificationResult(verified.Name, errors);
        }

        private static void MatchesRegex<TTarget>(this IVerifiedValue<TTarget, string> verified, Regex regex, List<string> errors)
        {
            // A null regex means there is no pattern rule. The value is non-blank here because
            // Matches calls this only inside its non-blank branch.
            if (regex != null && !regex.IsMatch(verified.Value))
            {
                errors.Add($"Value '{verified.Value}' doesn't match regexp '{regex}'");
            }
        }

        public static IVerifiedValue<TTarget, string> IsEmailOrEmails<TTarget>(
            this IVerifiedValue<TTarget, string> verified)
        {
            if (verified.SkipValidation){
                return verified;
            }

            // Null or blank input throws before Split, which would otherwise fail on null.
            verified.EnsureNotNullOrWhiteSpace();

            // Splits on each character of EmailDelimiter separately and keeps empty pieces.
            // Adjacent or trailing delimiters therefore yield empty entries, which are tested
            // against EmailRegex too. Pieces are not trimmed, and the first piece that fails
            // throws.
            var emailAddresses = verified.Value.Split(RegularExpressions.EmailDelimiter.ToCharArray());
            foreach (var emailAddress in emailAddresses)
            {
                if (!RegularExpressions.EmailRegex.IsMatch(emailAddress))
                {
                    throw ValidationExceptions.Argument($"'{emailAddress}' is not a valid email address");
                }
            }

            return verified;
        }
    }
}
