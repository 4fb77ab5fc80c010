using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an actor entity's tax info.
    /// </summary>
    [DebuggerDisplay("ActorTaxInfo Id={Id}")]
    public class ActorTaxInfo
    {
        /// <summary>
        /// Actor tax info id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Tax accounting basis for the actor.
        /// </summary>
        public string TaxAccountingBasis { get; set; }

        /// <summary>
        /// Tax authority for the actor.
        /// </summary>
        public string TaxAuthority { get; set; }

        /// <summary>
        /// Tax entity for the actor.
        /// </summary>
        public string TaxEntity { get; set; }

        /// <summary>
        /// Tax type for the actor.
        /// </summary>
        public string TaxType { get; set; }

        /// <summary>
        /// Tax verification date for the actor.
        /// </summary>
        public DateTimeOffset? TaxVerificationDate { get; set; }
    }
}
