/*
 * A category name and one setting key; the key's literal equals its member name.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialSurveySettingsConstants
    {
        public const string CategorySystemName = "FinancialSurveySettings";
        public const string IsSurveysEnabled = "IsSurveysEnabled";
    }
}
