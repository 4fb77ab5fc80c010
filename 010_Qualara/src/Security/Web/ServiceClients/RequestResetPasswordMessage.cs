using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Message that is sent when the user wants to change his password in case it was forgotten.
    /// </summary>
    public class RequestResetPasswordMessage
        : IMessage
    {
        /// <summary>
        /// Token holds the OTP in plain text, so the message content must not be logged or exposed.
        /// </summary>
        public DateTimeOffset CreatedAt { get; set; }
        public string EventType { get; set; }
        public string SenderModule { get; set; }
        public int SerializedMessageId { get; set; }
        public TenantDescriptor Tenant { get; set; }

        /// <summary>
        /// The OTP.
        /// </summary>
        public string Token { get; set; }

        public string UserEMail { get; set; }
        public string UserName { get; set; }
    }
}
