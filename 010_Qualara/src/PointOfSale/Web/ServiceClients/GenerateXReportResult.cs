using Qualara.PointOfSale.Web.ServiceClients;

#nullable enable

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GenerateXReportResult
    {
        /// <summary>
        /// Check IsSuccess before reading ReportId, which may be null on failure.
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Contains the ID of the report that was generated. Can be used to get the report through GetReport endpoint.
        /// May be <see langword="null" /> on error (<see cref="IsSuccess">IsSuccess</see> = <see langword="false" />).
        /// </summary>
        public int? ReportId { get; set; }

        /// <summary>
        /// ResultCode gives the detailed outcome behind IsSuccess.
        /// </summary>
        public GenerateXReportResultCode ResultCode { get; set; }
    }
}
