using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using System.Text;
using WinLanguage = global::Windows.Globalization.Language;
using WinRt = global::Windows.Foundation;
using WinRtResults = global::Windows.Media.SpeechRecognition.SpeechContinuousRecognitionResultGeneratedEventArgs;
using WinRtSession = global::Windows.Media.SpeechRecognition.SpeechContinuousRecognitionSession;
using WinSpeech = global::Windows.Media.SpeechRecognition;

namespace Qualara.PointOfSale.OfflinePos.Windows;

/// <summary>
/// Speech input on Windows, from the Windows speech recognizer with a dictation topic.
///
/// Continuous recognition declares a result final every so often and starts over. The
/// words already heard are carried across that, and shown together with the current
/// hypothesis as they go.
/// </summary>
public sealed class WindowsSpeechInput : INativeSpeechInput
{
    /// <summary>
    /// HRESULT of the recognizer's refusal when speech recognition is turned off in the
    /// Windows privacy settings.
    /// </summary>
    private const int PrivacyDeclined = unchecked((int)0x80045509);

    private WinSpeech.SpeechRecognizer? _recognizer;
    private readonly StringBuilder _heard = new();

    /// <summary>Whether any recognition language is installed at all.</summary>
    public bool IsSupported => WinSpeech.SpeechRecognizer.SupportedTopicLanguages.Count > 0;

    public async Task<string?> StartAsync(string language, Action<string> onText, Action onEnd)
    {
        // Stopping first means a second start never leaves an earlier session running, and
        // clearing drops the words carried over from it.
        await StopAsync();
        _heard.Clear();

        // An exact tag match, ignoring case, is used when installed; otherwise the system speech
        // language is used, so an unknown tag still starts recognition.
        var heardLanguage = WinSpeech.SpeechRecognizer.SupportedTopicLanguages
            .FirstOrDefault(it => string.Equals(it.LanguageTag, language, StringComparison.OrdinalIgnoreCase))
            ?? WinSpeech.SpeechRecognizer.SystemSpeechLanguage;
        _recognizer?.Dispose();
        _recognizer = new WinSpeech.SpeechRecognizer(heardLanguage);
        _recognizer.Constraints.Add(new WinSpeech.SpeechRecognitionTopicConstraint(
            WinSpeech.SpeechRecognitionScenario.Dictation, "dictation"));

        string? refused;
        try
        {
            var compiled = await _recognizer.CompileConstraintsAsync();
            refused = compiled.Status == WinSpeech.SpeechRecognitionResultStatus.Success
                ? null
                : Texts.LF("Windows' talegenkendelse kunne ikke starte: {0}", compiled.Status);
            if (refused is null)
            {
                // A hypothesis is shown after the words already made final, so the text on screen
                // never loses what was said before the current phrase.
                _recognizer.HypothesisGenerated += (_, e) => onText(Joined(e.Hypothesis.Text));
                _recognizer.ContinuousRecognitionSession.ResultGenerated += (_, e) =>
                {
                    // Only successful, non-blank results are kept, with a single space between
                    // phrases; the text is reported even when nothing was added, so a discarded
                    // hypothesis is replaced by the final words.
                    if (e.Result.Status == WinSpeech.SpeechRecognitionResultStatus.Success
                        && !string.IsNullOrWhiteSpace(e.Result.Text))
                        _heard.Append(_heard.Length == 0 ? "" : " ").Append(e.Result.Text.Trim());
                    onText(_heard.ToString());
                };
                // onEnd fires whenever the session completes, whether it timed out, failed or was
                // stopped.
                _recognizer.ContinuousRecognitionSession.Completed += (_, _) => onEnd();
                await _recognizer.ContinuousRecognitionSession.StartAsync();
            }
        }
        catch (Exception ex) when (ex.HResult == PrivacyDeclined)
        {
            refused = Texts.L("Talegenkendelse er slået fra i Windows. Slå \"Online talegenkendelse\" til under Indstillinger → Beskyttelse af personlige oplysninger → Tale.");
        }

        // Any refusal, whether from compiling or from privacy settings, leaves no recognizer
        // behind, so a later StopAsync returns at once.
        if (refused is not null)
        {
            _recognizer!.Dispose();
            _recognizer = null;
        }
        return refused;
    }

    public async Task StopAsync()
    {
        if (_recognizer is not { } recognizer) return;
        // Stopping a session that never started throws InvalidOperationException, which is ignored
        // so disposal still happens.
        try { await recognizer.ContinuousRecognitionSession.StopAsync(); }
        catch (InvalidOperationException) { /* it had not started; cancelling is the whole job */ }
        _recognizer?.Dispose();
        _recognizer = null;
    }

    public async ValueTask DisposeAsync() => await StopAsync();

    /// <summary>The words heard before the current hypothesis are still words the client said.</summary>
    private string Joined(string hypothesis) => _heard.Length == 0 ? hypothesis : $"{_heard} {hypothesis}";
}
