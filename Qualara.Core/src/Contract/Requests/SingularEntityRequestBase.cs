/*
 * Base request that addresses a single entity by Id. Validation requires Id to pass IsEntityId,
 * and the attribute marks the type for API client generation.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Contract.Requests
{
    [PublicModel(ApiClient = ApiClient.Generate)]
    public abstract class SingularEntityRequestBase : Contract.Api.Requests.Request
    {
        public int Id { get; set; }

        public override void Validate()
        {
            Verify.Ensure(this, it => it.Id)
                .IsEntityId();
        }
    }
}
