using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Reference to a BC dimension.
    /// </summary>
    public class BCMicrosoftCloudDimensionReference
    {
        /// <summary>
        /// Code of the dimension as known in Business Central; must be set when the object is
        /// created.
        /// </summary>
        public required string Code { get; set; }
        public required string DisplayName { get; set; }
        /// <summary>
        /// Business Central identifier of the dimension, not a QUALARA key.
        /// </summary>
        public Guid Id { get; set; }
    }
}
