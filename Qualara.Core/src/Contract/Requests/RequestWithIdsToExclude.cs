/*
 * Base request carrying an optional list of ids to leave out of results, with validation that
 * bounds the list's size.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Contract.Requests
{
    public abstract class RequestWithIdsToExclude : Contract.Api.Requests.Request, IHaveIdsToExcludeRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }

        private const int MaxIdsToExclude = 1000;

        public override void Validate()
        {
            // IsNoneOr precedes the size check for the case where no value is present. A present
            // list must hold 1 to 1000 ids, so a list with 0 or 1001 entries fails.
            Verify.Ensure(this, it => it.IdsToExclude)
                .IsNoneOr()
                .Satisfies(x => x.Count > 0 && x.Count <= MaxIdsToExclude, $"Count of IdsToExclude should be bigger then  0 and not bigger then {MaxIdsToExclude}");
        }
    }
}
