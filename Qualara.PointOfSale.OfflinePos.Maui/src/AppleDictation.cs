using AVFoundation;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Speech;

namespace Qualara.PointOfSale.OfflinePos.Maui;

public sealed partial class AppleDictation
{
    /// <summary>
    /// Listens to the microphone until a pause ends what is said, nothing is said at all, or
    /// <paramref name="stop"/> ends it; the result is what was heard, null when nothing was.
    /// </summary>
    public async Task<string?> ListenAsync(Action<string> partial, CancellationToken stop)
    {
        if (await RequestSpeechAsync() != SFSpeechRecognizerAuthorizationStatus.Authorized)
            throw new InvalidOperationException(Texts.L("Sapera Go må ikke bruge talegenkendelse. Slå det til under Indstillinger → Anonymitet og sikkerhed → Talegenkendelse."));

        var session = AVAudioSession.SharedInstance();
        session.SetCategory(AVAudioSessionCategory.PlayAndRecord);
        session.SetActive(true);

        using var speech = Recognizer();
        using var request = new SFSpeechAudioBufferRecognitionRequest { ShouldReportPartialResults = true };
        using var audio = new AVAudioEngine();
        var input = audio.InputNode;
        input.InstallTapOnBus(0, 1024, input.GetBusOutputFormat(0), (buffer, _) => request.Append(buffer));
        audio.Prepare();
        if (!audio.StartAndReturnError(out var failed))
        {
            input.RemoveTapOnBus(0);
            throw new InvalidOperationException(failed?.LocalizedDescription);
        }

        string? heard = null;
        var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        // Until the first words, the wait before giving up; after each, the pause that ends what is said.
        var quiet = new CancellationTokenSource(SilenceBeforeSpeech);
        using var recognition = speech.GetRecognitionTask(request, (result, error) =>
        {
            // What comes after the end is dropped: the caller has the result by then.
            if (done.Task.IsCompleted) return;
            if (result is not null)
            {
                heard = result.BestTranscription.FormattedString;
                partial(heard);
                quiet.CancelAfter(PauseAfterSpeech);
            }
            if (error is not null || result?.Final == true)
                done.TrySetResult();
        });

        using (stop.Register(() => done.TrySetResult()))
        using (quiet.Token.Register(() => done.TrySetResult()))
            await done.Task;

        audio.Stop();
        input.RemoveTapOnBus(0);
        request.EndAudio();
        recognition.Cancel();
        quiet.Cancel();
        session.SetActive(false);
        return heard;
    }
}
