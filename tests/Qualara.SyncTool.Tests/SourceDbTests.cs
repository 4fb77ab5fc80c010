/*
 * Tests the guard that screens SQL sent to the source database and the formatting of source
 * values. SqlSelectGuard.Check returns null for an accepted statement and non-null for a refused
 * one. CheckFragment does the same for a condition spliced into a larger statement.
 */
using Qualara.SyncTool.Ai.SourceDb;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>The source-database pack: only reading SQL reaches the source, and source values are written invariantly.</summary>
public class SourceDbTests
{
    /// <summary>
    /// Words like "drop" and "delete" inside a string literal or a trailing -- comment do not cause
    /// a refusal. Neither do a CTE or a final semicolon.
    /// </summary>
    [Theory]
    [InlineData("SELECT [No_], [Name] FROM {{Customer}} WHERE [Name] LIKE 'drop%' -- delete me")]
    [InlineData("WITH c AS (SELECT [No_] FROM {{Sales Set Up}}) SELECT COUNT(*) FROM c;")]
    public void ReadingSqlIsAccepted(string sql) => Assert.Null(SqlSelectGuard.Check(sql));

    [Theory]
    [InlineData("DROP TABLE [Customer]")]
    [InlineData("SELECT 1; DELETE FROM [Customer]")]
    [InlineData("SELECT * INTO #copy FROM [Customer]")]
    [InlineData("SELECT 1 /* EXEC xp_cmdshell")]
    [InlineData("SELECT * FROM OPENROWSET('SQLNCLI', 'x', 'SELECT 1')")]
    public void AnythingElseIsRefused(string sql) => Assert.NotNull(SqlSelectGuard.Check(sql));

    [Fact]
    public void AFragmentMayNotCloseTheStatement()
    {
        Assert.Null(SqlSelectGuard.CheckFragment("[Posting Date] >= '2024-01-01' AND ([Blocked] = 0)"));
        // The parentheses balance overall, but a closing one comes first, which would close an
        // enclosing group early.
        Assert.NotNull(SqlSelectGuard.CheckFragment("1 = 1) OR (1 = 1"));
        Assert.NotNull(SqlSelectGuard.CheckFragment("1 = 1; UPDATE [Item] SET [Blocked] = 1"));
    }

    [Fact]
    public void SourceValuesAreWrittenInvariantly()
    {
        Assert.Equal("1.5", SourceValues.Format(1.500m, null));
        // 1753-01-01 is written as an empty string, while other dates use yyyy-MM-dd.
        Assert.Equal("", SourceValues.Format(new DateTime(1753, 1, 1), null));
        Assert.Equal("2024-03-01", SourceValues.Format(new DateTime(2024, 3, 1), null));
        // With option values given, the integer 1 is written as its name.
        Assert.Equal("Released", SourceValues.Format(1, [new OptionValue(0, "Open"), new OptionValue(1, "Released")]));
        Assert.Equal("ABC-1", SourceValues.SaperaIdentifier(" abc-1 "));
    }
}
