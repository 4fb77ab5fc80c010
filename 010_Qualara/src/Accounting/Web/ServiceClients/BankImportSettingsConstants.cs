/*
 * Settings category name for bank import and the name of its triviality limit setting.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public static class BankImportSettingsConstants
    {
        public const string CategoryName = "BankImport";
        public const string MatchTrivialityLimit = "MatchTrivialityLimit";
    }
}
