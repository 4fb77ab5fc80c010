using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents Actors setup.
    /// </summary>
    [DebuggerDisplay("ActorsSetup Id={Id}")]
    public class ActorsSetup
    {
        /// <summary>
        /// Actors Setup Id.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Actors Metadata Record Id.
        /// </summary>
        public int MetadataRecordId { get; set; }
    }
}
