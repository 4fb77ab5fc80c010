// Stand-in for the members of Apple's Speech namespace (Microsoft.iOS / Microsoft.MacCatalyst) that the Mac shell
// calls: the recognizer AppleDictation listens with.
using AVFoundation;
using Apple;
using Foundation;

namespace Speech;

public enum SFSpeechRecognizerAuthorizationStatus : long
{
    NotDetermined,
    Denied,
    Restricted,
    Authorized,
}

/// <summary>
/// Every member here except ShouldReportPartialResults throws PlatformNotSupportedException,
/// whereas Apple's Speech framework recognizes live audio and reports transcriptions.
/// </summary>
public class SFSpeechRecognizer : NSObject
{
    public SFSpeechRecognizer(NSLocale locale) => throw NotOnThisPlatform.Error;

    public bool Available => throw NotOnThisPlatform.Error;

    public static void RequestAuthorization(Action<SFSpeechRecognizerAuthorizationStatus> handler) => throw NotOnThisPlatform.Error;

    public SFSpeechRecognitionTask GetRecognitionTask(SFSpeechRecognitionRequest request,
        Action<SFSpeechRecognitionResult?, NSError?> resultHandler) => throw NotOnThisPlatform.Error;
}

public class SFSpeechRecognitionRequest : NSObject
{
    public bool ShouldReportPartialResults { get; set; }
}

public class SFSpeechAudioBufferRecognitionRequest : SFSpeechRecognitionRequest
{
    public void Append(AVAudioPcmBuffer audioPcmBuffer) => throw NotOnThisPlatform.Error;

    public void EndAudio() => throw NotOnThisPlatform.Error;
}

public class SFTranscription : NSObject
{
    public string FormattedString => throw NotOnThisPlatform.Error;
}

public class SFSpeechRecognitionResult : NSObject
{
    public SFTranscription BestTranscription => throw NotOnThisPlatform.Error;

    public bool Final => throw NotOnThisPlatform.Error;
}

public class SFSpeechRecognitionTask : NSObject
{
    public void Cancel() => throw NotOnThisPlatform.Error;
}
