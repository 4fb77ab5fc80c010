/*
 * Holds shared email settings: a compiled Regex and a semicolon delimiter string.
 */
using System.Text.RegularExpressions;
using Qualara.Core.Contract.Api.Attributes;


namespace Qualara.Core.Validation.Guards
{
#pragma warning disable QUALARA0004 // Public API property type should be public model
  [PublicModel]
  public static class RegularExpressions
#pragma warning restore QUALARA0004 // Public API property type should be public model
  {
    [PublicModelProperty(ApiClient = ApiClient.Mobile | ApiClient.Desktop, SkipGeneration = BooleanOption.TrueForAllClients)]
    public static readonly Regex EmailRegex = new Regex(@"^[^@]+@[^@]+\.[^@]{2,}$", RegexOptions.Compiled);

    public static readonly string EmailDelimiter = ";";
  }

}
