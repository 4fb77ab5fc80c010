/*
 * Describes a survey type: display and system names, delete info, printing flag, optional layout
 * and report tag system name, audit info and its questions. DisplayName, SystemName, DeleteInfo
 * and Questions must be set in the initializer, so a type without questions needs an explicit
 * empty list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SurveyType Id={Id} SystemName={SystemName}")]
    public class SurveyType
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public required NullableTraceInfo DeleteInfo { get; set; }

        public required string DisplayName { get; set; }

        public int Id { get; set; }

        public bool IsPrintingSupported { get; set; }

        public SurveyLayout? Layout { get; set; }

        public required IList<SurveyQuestion> Questions { get; set; }
        public string? ReportTagSystemName { get; set; }

        public required string SystemName { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }
    }
}
