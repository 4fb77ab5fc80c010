/*
 * Tests two rules. A plain password in a connection string moves to the credential store and can
 * be resolved again, while a value that holds no password is left as it is. A decimal column
 * counts as changed only when the new value differs from the old one by at least the tolerance.
 */
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Xunit;

namespace Qualara.SyncTool.Tests;

public class RuleTests
{
    /// <summary>
    /// Touching the shared gateway makes the host's static setup run before any test in this class,
    /// even though neither test calls it.
    /// </summary>
    static RuleTests() => _ = SyncToolHost.Gateway;

    [Fact]
    public void APlainPasswordMovesToTheCredentialStoreAndIsReadBack()
    {
        // The tuple holds the rewritten string, whether a password was moved, and the store key it
        // was saved under.
        var (stored, migrated, key) = CredentialManager.MigrateConnectionStringPassword("Server=db1;User ID=sync;Password=s3cret;Database=x");

        Assert.True(migrated);
        Assert.DoesNotContain("s3cret", stored);
        Assert.Equal("s3cret", CredentialManager.GetPassword(key));
        Assert.Contains("s3cret", CredentialManager.ResolveConnectionStringPassword(stored));
        // A value that already is a reference, or holds no password, stays as it is.
        Assert.False(CredentialManager.MigrateConnectionStringPassword(stored).Item2);
        Assert.Equal("plain", CredentialManager.ResolveIfCredRef("plain"));
    }

    [Fact]
    public void ADifferenceBelowTheToleranceIsNoChange()
    {
        var info = new BaseModificationInfo("A-1") { ImportOptions = new BaseImportOptions() };
        info.ImportOptions.InitializeSupportedColumns([new DestinationSourceMapping { DestinationColumn = "Price", SourceColumn = "Price", AllowUpdate = true }], null);

        // 10.004 differs from 10.00 by 0.004, which is under the 0.01 tolerance, so nothing is
        // recorded as modified.
        Assert.False(info.AddModificationInfo("Price", 10.004m, 10.00m, 0.01m));
        // The first call's record of unchanged columns is cleared, so the second comparison starts
        // without it.
        info.UnchangedColumns.Clear();
        // 10.02 differs by 0.02, which reaches the tolerance, and the pair is stored as new value
        // then old value.
        Assert.True(info.AddModificationInfo("Price", 10.02m, 10.00m, 0.01m));
        Assert.Equal(new KeyValuePair<object, object>(10.02m, 10.00m), info.ModifiedValues["Price"]);
    }
}
