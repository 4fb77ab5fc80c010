/*
 * Holds a required subject kind and an optional entity id.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SurveySubjectCriteria
    {
        public int? EntityId { get; set; }

        public required SurveySubjectKind SubjectKind { get; set; }
    }
}
