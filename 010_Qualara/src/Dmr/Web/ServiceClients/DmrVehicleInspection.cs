/*
 * Carries one inspection record for a vehicle, with a link back to that vehicle. Its date,
 * status-date and mileage fields are nullable and stay null when no value is given.
 */
using System;
using System.Diagnostics;

namespace Qualara.Dmr.Web.ServiceClients
{
    [DebuggerDisplay("DmrVehicleInspection Id={Id}")]
    public class DmrVehicleInspection
    {
        #region Properties

        public int Id { get; set; }

        public DateTimeOffset? InspectionDate { get; set; }

        public string InspectionType { get; set; }

        public int? Mileage { get; set; }

        public string Result { get; set; }

        public string Status { get; set; }

        public DateTimeOffset? StatusDate { get; set; }

        public DmrVehicle Vehicle { get; set; }

        #endregion
    }
}
