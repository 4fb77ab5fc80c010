using Qualara.Core.Contract.Extensions;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction
{
    /// <summary>A pay part line for one employee and Danløn pay part code.</summary>
    public sealed record DanloenPayPartLine(
        string EmployeeId,
        string Code,
        int PeriodMinutes,
        int CorrectionMinutes)
    {
        /// <summary>
        /// One line per employee and pay part code. This pair identifies the line.
        /// </summary>
        public (string EmployeeId, string Code) Key => (EmployeeId, Code);

        public int TotalMinutes => PeriodMinutes + CorrectionMinutes;

        /// <summary>
        /// The minutes in units of the given scale per hour: 150 minutes makes 250 when the scale is 100.
        /// </summary>
        public int Units(int unitsScale) => (int)Math.Round((decimal)(TotalMinutes * unitsScale) / 60m);
    }
}
