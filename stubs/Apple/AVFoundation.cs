// Stand-in for the members of Apple's AVFoundation namespace (Microsoft.iOS / Microsoft.MacCatalyst) that the Mac
// shell calls: the microphone AppleDictation listens to.
using Apple;
using Foundation;

namespace AVFoundation;

public enum AVAudioSessionCategory
{
    Ambient,
    SoloAmbient,
    Playback,
    Record,
    PlayAndRecord,
    MultiRoute,
}

public class AVAudioSession : NSObject
{
    /// <summary>
    /// In this stub these members throw; Apple's SharedInstance returns the app's shared audio
    /// session.
    /// </summary>
    public static AVAudioSession SharedInstance() => throw NotOnThisPlatform.Error;

    public NSError? SetCategory(AVAudioSessionCategory category) => throw NotOnThisPlatform.Error;

    public NSError? SetActive(bool beActive) => throw NotOnThisPlatform.Error;
}

public class AVAudioFormat : NSObject
{
}

public class AVAudioPcmBuffer : NSObject
{
}

public class AVAudioTime : NSObject
{
}

public delegate void AVAudioNodeTapBlock(AVAudioPcmBuffer buffer, AVAudioTime when);

public class AVAudioNode : NSObject
{
    public AVAudioFormat GetBusOutputFormat(nuint bus) => throw NotOnThisPlatform.Error;

    public void InstallTapOnBus(nuint bus, uint bufferSize, AVAudioFormat? format, AVAudioNodeTapBlock tapBlock) =>
        throw NotOnThisPlatform.Error;

    public void RemoveTapOnBus(nuint bus) => throw NotOnThisPlatform.Error;
}

public class AVAudioInputNode : AVAudioNode
{
}

public class AVAudioEngine : NSObject
{
    /// <summary>
    /// Creating an engine throws in this stub, whereas Apple's constructor builds a usable engine.
    /// </summary>
    public AVAudioEngine() => throw NotOnThisPlatform.Error;

    public AVAudioInputNode InputNode => throw NotOnThisPlatform.Error;

    public void Prepare() => throw NotOnThisPlatform.Error;

    public bool StartAndReturnError(out NSError? outError) => throw NotOnThisPlatform.Error;

    public void Stop() => throw NotOnThisPlatform.Error;
}
