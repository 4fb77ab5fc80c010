// Stand-in for the members of Apple's Foundation namespace (Microsoft.iOS / Microsoft.MacCatalyst) that the Mac
// shell calls.
using Apple;

namespace Foundation;

[AttributeUsage(AttributeTargets.Class)]
public sealed class RegisterAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}

public class NSObject : IDisposable
{
    public void Dispose() { }
}

public class NSData : NSObject
{
    readonly byte[] _bytes;

    NSData(byte[] bytes) => _bytes = bytes;

    public static NSData FromArray(byte[] buffer) => new([.. buffer]);

    public byte[] ToArray() => [.. _bytes];
}

public class NSLocale : NSObject
{
    public NSLocale(string identifier) { }
}

public class NSError : NSObject
{
    public string LocalizedDescription => throw NotOnThisPlatform.Error;
}
