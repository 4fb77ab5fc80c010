// Part of the Apple stand-ins: what the members throw that would need iOS or macOS itself.
namespace Apple;

static class NotOnThisPlatform
{
    public static PlatformNotSupportedException Error => new("Only on iOS and Mac Catalyst: this build stands in for the Apple platform.");
}
