using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing actors tax info.
    /// </summary>
    public class ChangeActorTaxInfoUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Optional. Tax accounting basis for the actor.
        /// </summary>
        public Optional<string> TaxAccountingBasis { get; set; }

        /// <summary>
        /// Optional. Tax authority for the actor.
        /// </summary>
        public Optional<string> TaxAuthority { get; set; }

        /// <summary>
        /// Optional. Tax entity for the actor.
        /// </summary>
        public Optional<string> TaxEntity { get; set; }

        /// <summary>
        /// Optional. Tax type for the actor.
        /// </summary>
        public Optional<string> TaxType { get; set; }

        /// <summary>
        /// Optional. Tax verification date for the actor.
        /// </summary>
        public Optional<DateTimeOffset?> TaxVerificationDate { get; set; }
    }
}
