using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace Qualara.PointOfSale.OfflinePos.Shared.Components;

/// <summary>
/// The screens' one way to deal with an exception they caught: it goes to the log with the place it
/// happened, and <see cref="Report"/> also gives the text to show the person.
/// </summary>
public sealed class UiErrors(ILogger<UiErrors> logger)
{
    public void Log(Exception error, [CallerMemberName] string where = "", [CallerFilePath] string file = "") =>
        logger.LogError(error, "{Where} ({File}) failed", where, Path.GetFileName(file));

    /// <summary>Logs the error and returns its message for the screen.</summary>
    public string Report(Exception error, [CallerMemberName] string where = "", [CallerFilePath] string file = "")
    {
        Log(error, where, file);
        return error.Message;
    }
}
