namespace Qualara.Ai.Web.ServiceClients;

/// <summary>
/// Whether the text to improve is rich text (HTML) or plain text.
/// </summary>
public enum TextImproveKind
{
    RichText = 1,
    PlainText = 2,
}
