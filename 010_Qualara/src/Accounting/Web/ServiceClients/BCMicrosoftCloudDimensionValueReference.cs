using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Reference to a BC dimension value.
    /// </summary>
    public class BCMicrosoftCloudDimensionValueReference
    {
        /// <summary>
        /// Code of the dimension value in Business Central; must be set when the object is created.
        /// </summary>
        public required string Code { get; set; }
        public required string DisplayName { get; set; }
        /// <summary>
        /// Business Central identifier of the dimension value, not a QUALARA key.
        /// </summary>
        public Guid Id { get; set; }
    }
}
