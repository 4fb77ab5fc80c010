/*
 * Validates an EmailAndName by requiring its Email to be present and to match the shared email
 * regular expression; nothing else is checked.
 */
namespace Qualara.Core.Models
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;

    public static class EmailAndNameExtensions
    {
        public static void Validate(this EmailAndName emailAndName)
        {
            Verify.On(emailAndName)
                .That(it => it.Email)
                .Is(AString.Which.IsRequired.MatchesRegExp(RegularExpressions.EmailRegex));
        }
    }
}
