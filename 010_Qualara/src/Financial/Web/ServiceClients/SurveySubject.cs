/*
 * Names a survey subject by required kind, with an optional entity id and identifier string.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SurveySubject
    {
        public int? EntityId { get; set; }

        public string? EntityIdentifier { get; set; }

        public required SurveySubjectKind SubjectKind { get; set; }
    }
}
