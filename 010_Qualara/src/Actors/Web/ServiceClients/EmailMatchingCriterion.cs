/*
 * Criterion holding one email address, which must be set.
 */
using Qualara.Core.Contract.Api.Emails;

namespace Qualara.Actors.Web.ServiceClients
{
    public class EmailMatchingCriterion
    {
        public required string Email { get; set; }
    }
}
