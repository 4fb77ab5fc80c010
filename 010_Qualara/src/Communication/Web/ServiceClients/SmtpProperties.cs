
/*
 * SMTP settings. MaxMessageSize is nullable, so it may be unset.
 */
namespace Qualara.Communication.Web.ServiceClients
{
    public class SmtpProperties
    {
        public long? MaxMessageSize { get; set; }
    }
}
