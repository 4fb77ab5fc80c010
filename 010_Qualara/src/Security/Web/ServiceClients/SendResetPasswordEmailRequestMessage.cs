using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Message that is sent when the user wants to change his password in case it was forgotten.
    /// </summary>
    public class SendResetPasswordEmailRequestMessage
        : IMessage
    {
        /// <summary>
        /// Carries what is needed to send the reset e-mail: operation id, protected URL, display
        /// name and address.
        /// </summary>
        public DateTimeOffset CreatedAt { get; set; }
        public string EventType { get; set; }

        /// <summary>
        /// Identifies the database row in the
        /// `ResetPasswordOperations` table
        /// that was inserted. <br />
        /// This operation is responsible for
        /// the password reset
        /// of the user. <br />
        /// Note that there can only
        /// be a single one such pending <b>incomplete</b>
        /// operation per user.
        /// </summary>
        public required int OperationId { get; set; }

        /// <summary>
        /// The URL for the webpage where the
        /// user can create a new password. <br />
        /// This URL token is always
        /// protected to gurantee the authenticity
        /// of the URL. <br />
        /// Note that the name is misleading: the word 'Token' in
        /// the name does <b>not</b> refer to the OTP. <br />
        /// It is simply the naming convention for URLs in the ASP.NET MVC context.
        /// </summary>
        public required string ProtectedStartNewPasswordUrl { get; set; }

        public string SenderModule { get; set; }
        public int SerializedMessageId { get; set; }
        public TenantDescriptor Tenant { get; set; }

        /// <summary>
        /// Text that can be placed into
        /// the message body to address
        /// the user personalized.
        /// </summary>
        public required string UserDisplayName { get; set; }

        public required string UserEMail { get; set; }
    }
}
