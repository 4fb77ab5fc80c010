/*
 * Checks which gateway addresses ShadowGuard.IsAllowed accepts for a tenant, that JalbeZas.Build
 * throws InvalidOperationException for each refused one, and on which gateways IsSmsBlocked stops
 * text messages.
 */
namespace Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;

public sealed class ShadowGuardTests
{
    /// <summary>
    /// Port 8443 is refused on a production host but allowed on a shadow host; plain http is
    /// refused on both and allowed only on loopback; a production name with a prefix before it or
    /// another domain after it is refused.
    /// </summary>
    [Theory]
    [InlineData("https://prod39.pos-platform.example", true)]
    [InlineData("https://prod1024shadow.pos-platform.example:8443", true)]
    [InlineData("https://stg.pos-platform.example/x", true)]
    [InlineData("https://demo.pos-platform.example", true)]
    [InlineData("http://localhost:5000", true)]
    [InlineData("http://127.0.0.1:5000", true)]
    [InlineData("https://prod1.pos-platform.example.attacker.example", false)]
    [InlineData("https://notprod1.pos-platform.example", false)]
    [InlineData("http://prod1.pos-platform.example", false)]
    [InlineData("https://prod1.pos-platform.example:8443", false)]
    [InlineData("http://prod1shadow.pos-platform.example", false)]
    [InlineData("not a url", false)]
    public void Only_the_platforms_and_this_machine_are_allowed(string gateway, bool allowed)
    {
        Assert.Equal(allowed, ShadowGuard.IsAllowed(gateway, "acme"));
        if (!allowed)
            Assert.Throws<InvalidOperationException>(() => JalbeZas.Build(gateway));
    }

    [Fact]
    public void Text_messages_are_blocked_on_staging_and_demo_only()
    {
        Assert.True(ShadowGuard.IsSmsBlocked("https://stg.pos-platform.example", "acme"));
        Assert.True(ShadowGuard.IsSmsBlocked("https://DEMO.pos-platform.example", "acme"));
        Assert.False(ShadowGuard.IsSmsBlocked("https://prod1.pos-platform.example", "acme"));
        Assert.False(ShadowGuard.IsSmsBlocked("https://prod1shadow.pos-platform.example", "acme"));
    }
}
