using Qualara.Reports.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Represents the initial information of a product instance to be print.
    /// </summary>
    public class InitialProductInstancePrintModel
    {
        /// <summary>
        /// Starts empty; report parameter values to pass along with the print.
        /// </summary>
        public System.Collections.Generic.IList<ReportParameterValue> ParameterValues { get; set; } = [];

        /// <summary>
        /// The level at which the tag report preferences apply.
        /// </summary>
        public TagReportPreferencesLevel PreferencesLevel { get; set; }

        /// <summary>
        /// Determines the related product instance display.
        /// </summary>
        public ProductInstance ProductInstance { get; set; }

        /// <summary>
        /// Indicates the product instance id.
        /// </summary>
        public int ProductInstanceId { get; set; }
    }
}
