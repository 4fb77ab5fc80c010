/*
 * Checks rules that need no application container: request and guard validation, a builder, LINQ
 * query helpers and filters, ordering, claims identity, an admin-only command, the async-local
 * cache, operation contexts, the service proxy's error mapping, and utilities. Objects are built
 * directly, and the query helpers run against in-memory lists through AsQueryable, so the
 * expression code runs without a database. Items returns a fresh list on each call, because the
 * order strategy writes Order onto the items it is given.
 */
using System.Globalization;
using System.Security.Claims;
using System.Text;
using Qualara.Core.Common.Ordering;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Data.Session;
using Qualara.Core.DateAndTime;
using Qualara.Core.Identity;
using Qualara.Core.Logging;
using Qualara.Core.Models;
using Qualara.Core.NumberSeries;
using Qualara.Core.ServiceImpl.Requests.Queries;
using Qualara.Core.ServiceProxy;
using Qualara.Core.Util;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Tests;

/// <summary>Jobs that need no container, and the rules they rest on.</summary>
public sealed class RulesTests
{
    /// <summary>
    /// The sealed subclass only makes the base lookup request concrete, so it can be built and
    /// validated.
    /// </summary>
    public sealed class Lookup : LookupRequestBase;

    [Fact]
    public void Requests_validate_their_content()
    {
        new Lookup { Pattern = "bike", MaxOptions = 10 }.Validate();
        // MaxOptions must be positive, Pattern must not be empty, and IdsToExclude, when it is
        // given, must not be an empty list.
        Assert.Throws<ArgumentException>(() => new Lookup { Pattern = "bike", MaxOptions = 0 }.Validate());
        Assert.Throws<ArgumentException>(() => new Lookup { Pattern = "", MaxOptions = 10 }.Validate());
        Assert.Throws<ArgumentException>(() => new Lookup { Pattern = "bike", MaxOptions = 10, IdsToExclude = Optional.New(new List<int>()) }.Validate());

        // Validation gathers every failure instead of stopping at the first, so the two null
        // members produce two inner exceptions.
        var all = Assert.Throws<RequestValidationException>(() =>
            new UploadMetadataPackageCommand { MetadataPackageDescriptor = null!, MetadataPackageBody = null! }.Validate());
        Assert.Equal(2, all.InnerExceptions.Count);
    }

    [Fact]
    public void Guards_check_values_filters_and_descriptors()
    {
        Verify.That("12345678", "cvr").IsCvr();
        // IsCvr accepts the eight-digit value and rejects the seven-digit one.
        Assert.Throws<ArgumentException>(() => Verify.That("1234567", "cvr").IsCvr());

        new EntityDescriptor { Id = 3, DisplayValue = "Main" }.Validate();
        // An entity descriptor with Id 0 is rejected.
        Assert.Throws<ArgumentException>(() => new EntityDescriptor { Id = 0, DisplayValue = "Main" }.Validate());

        new SelectedIds { Kind = SelectedIdsKind.Include, IncludeIds = Optional.New<IReadOnlyList<int>>([1, 2]) }.Validate();
        // The Exclude kind with no ids set fails with ArgumentNullException, not with a plain
        // ArgumentException.
        Assert.Throws<ArgumentNullException>(() => new SelectedIds { Kind = SelectedIdsKind.Exclude }.Validate());

        var day = new DateTimeOffset(2024, 5, 1, 0, 0, 0, TimeSpan.Zero);
        new NullableDateRangeFilter(NullableRangeFilterKind.Range, Optional.New(new Range<DateTimeOffset?>(day, day.AddDays(1)))).Validate();
        // A Range filter requires the end to be no earlier than the start: one day forward passes,
        // one day back throws.
        Assert.Throws<ArgumentException>(() =>
            new NullableDateRangeFilter(NullableRangeFilterKind.Range, Optional.New(new Range<DateTimeOffset?>(day, day.AddDays(-1)))).Validate());
        // An IsNull filter that also carries a range is rejected.
        Assert.Throws<ArgumentNullException>(() =>
            new NullableDateRangeFilter(NullableRangeFilterKind.IsNull, Optional.New(new Range<DateTimeOffset?>(day, day))).Validate());
        // Decimal ranges follow the same start-before-end rule, so 5 to 1 throws.
        Assert.Throws<ArgumentException>(() =>
            new DecimalRangeFilter(Optional.New(new Range<decimal?>(5m, 1m)), null).Validate());
    }

    [Fact]
    public void Number_series_builder_checks_its_bounds()
    {
        // Start 100 with end 200 is accepted.
        var series = new NumberSeriesEntityBuilder().WithSystemName("invoices").WithStartNumber(100).WithEndNumber(200).Create();
        Assert.Equal("invoices", series.SystemName);
        // Equal start and end numbers fail in Create, so the end must be above the start.
        Assert.Throws<InvalidOperationException>(() => new NumberSeriesEntityBuilder().WithSystemName("x").WithStartNumber(5).WithEndNumber(5).Create());
    }

    /// <summary>
    /// GetOrderKey returns the Id, which is the value the order strategy matches against its listed
    /// keys; the strategy writes Order back onto each item.
    /// </summary>
    public sealed class Item : IDomainEntity, IOrderable
    {
        public int Id { get; init; }
        public string Name { get; init; }
        public DateTimeOffset? When { get; init; }
        public int Order { get; set; }
        public int GetOrderKey() => Id;
        public string GetAdditionalOrderKey() => Name;
    }

    /// <summary>
    /// The zero offset keeps date comparisons independent of the machine's time zone.
    /// </summary>
    private static readonly DateTimeOffset Day = new(2024, 5, 1, 0, 0, 0, TimeSpan.Zero);

    /// <summary>
    /// The When values cover null, Day, Day plus one day and Day plus ten days, which the range
    /// tests below rely on.
    /// </summary>
    private static List<Item> Items() =>
    [
        new() { Id = 1, Name = "b", When = Day },
        new() { Id = 2, Name = "a", When = null },
        new() { Id = 3, Name = "c", When = Day.AddDays(10) },
        new() { Id = 4, Name = "a", When = Day.AddDays(1) },
    ];

    [Fact]
    public void List_queries_restrict_ids_then_filter_then_take()
    {
        // Ids 1 to 4 minus the excluded 2 leave 1, 3 and 4; the Id > 1 filter leaves 3 and 4;
        // Take(1) then yields 3, which shows that exclusion, filter and Take are applied in that
        // order.
        var rows = ListQuery.ByIds<Item>([1, 2, 3, 4], [2])
            .WithFilter(q => q.Where(i => i.Id > 1))
            .Take(1)
            .QueryFrom(Items().AsQueryable());

        Assert.Equal([3], rows.Select(r => r.Id));
    }

    [Fact]
    public void Date_and_string_filters()
    {
        IQueryable<Item> items = Items().AsQueryable();
        // Sorting the ids makes each comparison independent of the order in which the query
        // returns rows.
        int[] Ids(IQueryable<Item> q) => q.Select(i => i.Id).OrderBy(i => i).ToArray();

        // The IsNull kind keeps only rows whose When is null, which here is item 2.
        Assert.Equal([2], Ids(items.WhereInRangeOrSatisfiesNullability(i => i.When,
            Optional.New(new NullableDateRangeFilter(NullableRangeFilterKind.IsNull, null)))));
        // The range from Day to Day plus two days keeps item 1, at exactly Day, and item 4, at Day
        // plus one; item 3 at Day plus ten is dropped. Item 1 shows that the start is inclusive.
        Assert.Equal([1, 4], Ids(items.Where(i => i.When != null).WhereInRangeOrSatisfiesNullability(i => i.When,
            Optional.New(new NullableDateRangeFilter(NullableRangeFilterKind.Range, Optional.New(new Range<DateTimeOffset?>(Day, Day.AddDays(2))))))));

        // Among the names b, a, c and a, only items 2 and 4 match the pattern "a".
        var byName = ConstraintBuilder.Matches<Item>(i => i.Name, new StringFilter { Kind = StringFilterKind.Pattern, Pattern = Optional.New("a") });
        Assert.Equal([2, 4], Ids(items.Where(byName)));
    }

    public sealed class Tagged : IDomainEntity
    {
        public int Id { get; init; }
        public IEnumerable<string> Tags { get; init; }
    }

    [Fact]
    public void Any_in_matches_entities_whose_collection_holds_a_value()
    {
        var rows = new List<Tagged> { new() { Id = 1, Tags = ["a"] }, new() { Id = 2, Tags = ["b", "c"] } }.AsQueryable();
        // AnyIn keeps entities whose Tags hold any of the given values, and only row 2 holds "c".
        Assert.Equal([2], rows.Where(ConstraintBuilder.AnyIn<Tagged, string>(t => t.Tags, ["c"], "")).Select(t => t.Id));
    }

    [Fact]
    public void Order_strategy_puts_listed_keys_first_and_rejects_unknown_ones()
    {
        var items = Items();
        // Listed keys take the first places in the order given, 3 then 1, and the unlisted items
        // follow as 2, 4.
        new SimpleOrderStrategy().Order(items, [3, 1]);
        Assert.Equal([3, 1, 2, 4], items.OrderBy(i => i.Order).Select(i => i.Id));

        // A listed key that matches no item throws rather than being skipped.
        Assert.Throws<InvalidOperationException>(() => new SimpleOrderStrategy().Order(items, [9]));
    }

    [Fact]
    public void User_identity_reads_back_the_claims_it_writes()
    {
        // Below, the user id, name, tenant domain, unit id 3 and the application and feature lists
        // are read back; the other arguments are not checked.
        var claims = UserIdentity.CreateClaimsIdentity("ann", 7, null, null, 3, DateTimeOffset.Now.AddHours(2),
            TenantDescriptor.Tenant("acme"), 1, applications: ["pos"], features: ["invoices"]);

        var identity = UserIdentity.FromClaimsIdentity(claims);

        Assert.Equal((7, "ann", "acme", 3), (identity.User.Id, identity.User.Name, identity.TenantDescriptor.DomainName, identity.OrganizationalUnitId));
        // The allowed apps and features are exactly those written: pos is allowed, payroll is not.
        Assert.True(identity.IsServiceAppAllowed("pos"));
        Assert.False(identity.IsFeatureAllowed("payroll"));
        // A claims identity that holds only a name claim reads back as an empty identity instead
        // of throwing.
        Assert.True(UserIdentity.FromClaimsIdentity(new ClaimsIdentity([new Claim(ClaimTypes.Name, "ann")])).IsEmpty);
    }

    /// <summary>
    /// A fixed user context in which only the tenant varies between calls.
    /// </summary>
    private sealed class AdminOf(string tenant) : Qualara.Core.Authentication.ICurrentUserContext
    {
        public UserIdentity UserIdentity => null;
        public int UserId => 1;
        public int OrganizationalUnitId => 1;
        public string UserName => "admin";
        public int? OriginalUserId => null;
        public string OriginalUserName => null;
        public bool IsSystem => false;
        public TenantDescriptor TenantDescriptor => TenantDescriptor.Tenant(tenant);
        public string TokenId => null;
        public int LoginOptionId => 0;
    }

    [Fact]
    public async Task Reset_caches_is_for_the_admin_of_the_dbo_tenant_only()
    {
        Qualara.Core.Contract.Service.Diagnostic.ResetCachesCommand Reset(string tenant) => new([], new AdminOf(tenant));

        // A context whose tenant is the global context key may reset the caches, while any other
        // tenant gets AccessDeniedException.
        await Reset(TenantConstants.GlobalContextKey).ExecuteAsync();
        await Assert.ThrowsAsync<AccessDeniedException>(() => Reset("acme").ExecuteAsync());
    }

    [Fact]
    public void Async_local_cache_keeps_the_outer_scope_after_an_inner_one_ends()
    {
        // The cache instance works on the ambient scope opened by the static BeginScope, so the
        // scope blocks below govern what it sees.
        var cache = new Qualara.Core.Caching.AsyncLocalCache();
        using (Qualara.Core.Caching.AsyncLocalCache.BeginScope())
        {
            cache.GetOrCreateBucket("b", () => new Dictionary<int, string>())[1] = "one";
            // The inner scope opens and closes with nothing in it, so the check that follows shows
            // that ending a scope restores the outer one with its bucket intact.
            using (Qualara.Core.Caching.AsyncLocalCache.BeginScope())
            {
            }
            Assert.Equal("one", cache.GetOrCreateBucket("b", () => new Dictionary<int, string>())[1]);
        }
        // Once the outer scope is disposed, no scope is active any more.
        Assert.False(cache.IsActive);
    }

    [Fact]
    public void Operation_context_token_carries_the_context_own_tenant()
    {
        // Outside any override, the current context reports the default tenant.
        Assert.Equal(TenantDescriptor.Default, Qualara.Core.Operations.OperationContext.Current.CaptureToken().Tenant);

        Qualara.Core.Operations.IOperationContext kept;
        using (Qualara.Core.Operations.OperationContext.OverrideTenantScope(TenantDescriptor.Tenant("acme"), Qualara.Core.Data.Settings.DatabaseSettings.Default))
        {
            kept = Qualara.Core.Operations.OperationContext.Current;
        }
        // The context captured inside the override keeps its own tenant after the scope ends, so a
        // token taken from it later still names that tenant.
        Assert.Equal(TenantDescriptor.Tenant("acme"), kept.CaptureToken().Tenant);
    }

    [Fact]
    public void Operation_context_outside_a_scope_is_not_client_originated()
    {
        Assert.False(Qualara.Core.Operations.OperationContext.Current.IsOriginClient);
    }

    private sealed class NoRequestLogger : IRequestLoggerAccessor
    {
        /// <summary>
        /// A null Logger here means the proxy must work without a request logger.
        /// </summary>
        public IRequestLogger Logger => null;
    }

    [Fact]
    public void Service_proxy_turns_failures_into_error_responses()
    {
        var proxy = new ServiceProxyBehaviour(new NoRequestLogger());
        Response<int> Call(Request request, Func<Response<int>> call) => proxy.InvokeMethod(request, call);

        // A successful call passes its value through unchanged.
        Assert.Equal(3, Call(new GetServiceInfoRequest(), () => Response<int>.Create(3)).ErrorOrValue.Value);
        // A request that fails Validate maps to ErrorCode.Validation.
        Assert.Equal(ErrorCode.Validation, Call(new Lookup { Pattern = "", MaxOptions = 1 }, () => Response<int>.Create(3)).Error!.ErrorCode);
        // EntityNotExistsException maps to NotExists, and any other exception becomes
        // InternalError, each returned in the response instead of thrown.
        Assert.Equal(ErrorCode.NotExists, Call(new GetServiceInfoRequest(), () => throw new EntityNotExistsException("gone")).Error!.ErrorCode);
        Assert.Equal(ErrorCode.InternalError, Call(new GetServiceInfoRequest(), () => throw new InvalidOperationException("boom")).Error!.ErrorCode);
    }

    [Fact]
    public void Utilities_for_dates_html_csv_and_text()
    {
        var december = new BudgetMonthDescriptor(2024, 12);
        Assert.Equal(new DateTime(2024, 12, 1), december.MonthStart.Date);
        Assert.Equal((48, 52), (december.First, december.Last));

        var friday = new DateTimeOffset(2024, 5, 3, 9, 0, 0, TimeSpan.Zero);
        // One business day after a Friday is Monday, because the weekend days are skipped.
        Assert.Equal(DayOfWeek.Monday, friday.AddBusinessDays(1).DayOfWeek);

        // Tags are stripped and the text of nested elements is kept; Trim allows for surrounding
        // whitespace in the output.
        Assert.Equal("Hello World", Html.ConvertToPlainText("<p>Hello <b>World</b></p>").Trim());
        // Separators and spaces are dropped, and letters and digits are kept in their original
        // order.
        Assert.Equal("AB12", AlphanumericUtils.ToAlphanumericString("A-B 1/2"));

        // A text holding quotes survives a write followed by a read, so the writer's quoting and
        // the parser's unquoting must agree.
        using var csv = CsvUtil.CreateCsv([new Row { Code = "x1", Text = "say \"hi\"" }]);
        // The dictionary maps each column index to a setter that writes the parsed value into the
        // row.
        var parsed = CsvUtil.GetEntityListFromCsvStream<Row>(csv, new() { [0] = (r, v) => r.Code = v, [1] = (r, v) => r.Text = v });
        Assert.True(parsed.IsSuccess);
        Assert.Equal(("x1", "say \"hi\""), (parsed.Result[0].Code, parsed.Result[0].Text));
    }

    [Fact]
    public void Csv_quoted_columns_that_hold_the_separator()
    {
        // Quoted fields keep their commas: "a,b" at the start of the first row and "g,h" at the
        // end of the second each parse as one column.
        using var csv = new MemoryStream(Encoding.UTF8.GetBytes("\"a,b\",c,d\ne,f,\"g,h\"\n"));
        // A List<string> serves as the row type, and each setter appends, so values land in column
        // order.
        var parsed = CsvUtil.GetEntityListFromCsvStream<List<string>>(csv, new() { [0] = (r, v) => r.Add(v), [1] = (r, v) => r.Add(v), [2] = (r, v) => r.Add(v) });
        Assert.True(parsed.IsSuccess);
        Assert.Equal([["a,b", "c", "d"], ["e", "f", "g,h"]], parsed.Result);
    }

    public sealed class Row
    {
        public string Code { get; set; }
        public string Text { get; set; }
    }

    [Fact]
    public void Core_strings_come_from_the_embedded_resources()
    {
        // Culture is static, so this setting also applies to every later resource read in the
        // process; the invariant culture selects the neutral resource strings.
        CoreResources.Culture = CultureInfo.InvariantCulture;
        Assert.Equal("Regnskab", CoreResources.ServiceName_Accounting);
        Assert.Equal("Kan ikke finde statuskladde på vejen {0}!", CoreResources.UploadFileFromStatusScannerCommand_OnClick_Kan_ikke_finde_statuskladde);
    }
}
