/*
 * Holds an override of email addresses: whether it is overridden, and the override value. Both are
 * Optional.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Requests;

    public class TagPreferencesEmailAddressesOverrideModel
    {
        public Optional<bool> IsOverridden { get; set; }

        public Optional<string> OverrideValue { get; set; }
    }
}
