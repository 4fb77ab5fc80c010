/*
 * Outcome of sending an SMS, given as a result kind and an error string.
 */
namespace Qualara.Communication.Web.ServiceClients
{
    public class SendSmsResult
    {
        public string Error { get; set; }
        public SendSmsResultKind Kind { get; set; }
    }
}
