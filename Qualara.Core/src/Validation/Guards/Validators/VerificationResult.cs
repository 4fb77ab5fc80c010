/*
 * Holds the name of a checked value and the list of rule failures found for it. It turns them into
 * one message of the form 'Name: first error, second error', or an empty string when there are
 * none.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Collections;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Extensions;

namespace Qualara.Core.Validation.Guards.Validators
{
    public class VerificationResult
    {
        private string VerifiedValueName { get; }

        private IReadOnlyList<string> Errors { get; }

        public VerificationResult(string verifiedValueName, IEnumerable<string>? errors = null)
        {
            this.VerifiedValueName = verifiedValueName;
            // A null errors argument becomes the shared empty list, so HasErrors is false.
            this.Errors = errors?.ToReadOnlyList() ?? EmptyReadOnlyList<string>.Instance;
        }

        public bool HasErrors => this.Errors.Any();

        public string ToErrorMessage()
        {
            if (!this.HasErrors)
            {
                return string.Empty;
            }

            return this.VerifiedValueName + ": " + string.Join(", ", this.Errors);
        }
    }
}
