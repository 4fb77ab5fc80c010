/*
 * Describes one survey question: its EAV field and the survey type it belongs to, each held both
 * as an id and as an optional object, a mandatory flag, audit info, and a Guid. Uuid is the only
 * member an object initializer must set; Id is not required.
 */
using System;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.EavFields.Entities;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SurveyQuestion Id={Id}")]
    public class SurveyQuestion
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public EavField? EavField { get; set; }
        public int EavFieldId { get; set; }

        public int Id { get; set; }

        public bool IsMandatory { get; set; }

        public SurveyType? SurveyType { get; set; }
        public int SurveyTypeId { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }

        public required Guid Uuid { get; set; }
    }
}
