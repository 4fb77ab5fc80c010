namespace Qualara.SyncTool.Actions.DanloenPayPartsAction
{
    /// <summary>
    /// What the action was asked to do, read from the parameters.
    /// </summary>
    public sealed class DanloenSettings
    {
        public const string DefaultSearchTagType = "Danløn lønart";

        /// <summary>
        /// This is used whenever the parameter is blank. A value that is set must be a positive
        /// integer.
        /// </summary>
        public const int DefaultCorrectionDays = 92;

        /// <summary>
        /// Danløn measures time in hundredths of an hour.
        /// </summary>
        public const int DefaultUnitsScale = 100;

        /// <summary>
        /// Name of the search tag type carrying the pay part codes.
        /// </summary>
        public string SearchTagType { get; set; } = DefaultSearchTagType;

        /// <summary>Search tag name to Danløn pay part code, set in the job definition.</summary>
        public Dictionary<string, string> PayPartMapping { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Pay part code used for registrations without a mapped search tag. Empty for none.</summary>
        public string DefaultPayPartCode { get; set; }

        /// <summary>
        /// QUALARA employee to Danløn employee, set in the job definition.
        /// </summary>
        public Dictionary<string, string> EmployeeMapping { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Send approved registrations only.</summary>
        public bool OnlyApproved { get; set; } = true;

        public int CorrectionDays { get; set; } = DefaultCorrectionDays;

        /// <summary>
        /// This is the number of units per hour. With the default of 100, 90 minutes is sent as
        /// 150. It must be positive, because the action divides by it when reporting.
        /// </summary>
        public int UnitsScale { get; set; } = DefaultUnitsScale;
    }
}
