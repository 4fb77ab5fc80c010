/*
 * Setting value type names built as constant interpolated strings. Each name is a prefix, a dot
 * and the constant's own name via nameof.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    public static class ActorsSettingValueTypes
    {
        /// <summary>
        /// Uses a fixed literal prefix instead of nameof(Actors), so this is the only name here
        /// without the Actors. prefix.
        /// </summary>
        public const string ActorDisplayFormat = $"SaperaMobile.{nameof(ActorDisplayFormat)}";
        /// <summary>
        /// nameof(Actors) yields Actors, so this value is Actors.CvrAutofillCustomerIdentifier.
        /// </summary>
        public const string CvrAutofillCustomerIdentifier = $"{nameof(Actors)}.{nameof(CvrAutofillCustomerIdentifier)}";
        public const string CvrAutofillEnabled = $"{nameof(Actors)}.{nameof(CvrAutofillEnabled)}";
        public const string CvrAutofillSupplierIdentifier = $"{nameof(Actors)}.{nameof(CvrAutofillSupplierIdentifier)}";
        public const string DefaultPhoneCountryCode = $"{nameof(Actors)}.{nameof(DefaultPhoneCountryCode)}";
        public const string PrependDefaultPhoneCountryCode = $"{nameof(Actors)}.{nameof(PrependDefaultPhoneCountryCode)}";
    }
}
