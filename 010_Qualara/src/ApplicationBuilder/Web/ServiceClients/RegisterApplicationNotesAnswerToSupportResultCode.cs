/*
 * Result codes for registering an answer to support; numbering starts at 1, not 0.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public enum RegisterApplicationNotesAnswerToSupportResultCode
{
    Success = 1,
    NotExists = 2,
    AnswerToSupportNotSupported = 3,
}
