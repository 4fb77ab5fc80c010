using System.Text;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Turns a document the operator attaches into the block the model reads: a PDF stays a document (base64),
/// a text file (CSV, TXT, JSON, …) becomes text, cut at <c>maxTextChars</c> when that is given.
/// </summary>
public sealed class DocumentReader(int? maxTextChars)
{
    public ChatContentBlock Read(byte[] data, string mediaType, string? fileName)
    {
        if (data == null || data.Length == 0)
        {
            throw new ArgumentException("Empty document.", nameof(data));
        }
        if (!mediaType.StartsWith("text/", StringComparison.OrdinalIgnoreCase) && mediaType != "application/json")
        {
            return ChatContentBlock.Document(Convert.ToBase64String(data), mediaType, fileName, true);
        }
        var text = Encoding.UTF8.GetString(data);
        if (maxTextChars is { } max && text.Length > max)
        {
            text = text.Substring(0, max) + $"\n…[{text.Length - max} characters left out]";
        }
        return ChatContentBlock.TextBlock($"Document {fileName}:\n{text}");
    }
}
