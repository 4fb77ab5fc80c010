/*
 * Holds one limit of 1000 on the length of cc or bcc email input.
 */
#nullable enable
namespace Qualara.Reports.Web.ServiceClients
{
    public static class ReportConstants
    {
        public const int MaxCcOrBccEmailsLength = 1000;
    }
}
