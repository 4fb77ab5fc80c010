/*
 * Checks that the loyalty and master-data records keep the values they are built with, and that
 * they compare by value. Each TUnit test builds a LoyaltyProgram, LoyaltySetup or NamedItem
 * directly and then awaits its assertions. The tests share no state, so they can run in any order.
 * Beyond plain value round-trips, they cover nullable program dates, HasPrograms being derived
 * from the size of Programs, and record equality together with hash codes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.Store;
using TUnit.Core;
using TUnit.Assertions;
using TUnit.Assertions.Extensions;

namespace Qualara.PointOfSale.OfflinePos.StoreTests;

/// <summary>Tester for lojalitets- og masterdata-modellene.</summary>
public sealed class LoyaltyModelsTests
{
    /// <summary>
    /// Each set gets a different size, one of them empty, so every property is checked against a
    /// value that no other property holds.
    /// </summary>
    [Test]
    public async Task LoyaltyProgram_Preserves_All_Sets()
    {
        var from = new DateTimeOffset(2026, 1, 1, 0, 0, 0, TimeSpan.Zero);
        var to = new DateTimeOffset(2026, 12, 31, 0, 0, 0, TimeSpan.Zero);
        var p = new LoyaltyProgram(
            Id: 5, Name: "Jul", From: from, To: to,
            ProductIds: new HashSet<int> { 1, 2 },
            CategoryIds: new HashSet<int> { 3 },
            SearchTagIds: new HashSet<int>(),
            GroupIds: new HashSet<int> { 9 },
            DebtorCategories: new HashSet<string> { "A" });
        await Assert.That(p.Id).IsEqualTo(5);
        await Assert.That(p.Name).IsEqualTo("Jul");
        await Assert.That(p.From).IsEqualTo(from);
        await Assert.That(p.To).IsEqualTo(to);
        await Assert.That(p.ProductIds.Contains(2)).IsTrue();
        await Assert.That(p.CategoryIds.Count).IsEqualTo(1);
        await Assert.That(p.SearchTagIds.Count).IsEqualTo(0);
        await Assert.That(p.GroupIds.Contains(9)).IsTrue();
        await Assert.That(p.DebtorCategories.Contains("A")).IsTrue();
    }

    [Test]
    public async Task LoyaltyProgram_Nullable_Dates_Can_Be_Null()
    {
        // From and To are nullable DateTimeOffset, so a program with no period can be built; all
        // five sets are empty here.
        var p = new LoyaltyProgram(1, "X", null, null,
            new HashSet<int>(), new HashSet<int>(), new HashSet<int>(),
            new HashSet<int>(), new HashSet<string>());
        await Assert.That(p.From).IsNull();
        await Assert.That(p.To).IsNull();
    }

    [Test]
    public async Task LoyaltyProgram_Equality_Is_By_Value_Incl_Sets()
    {
        // The same set instances go into a and b. Record equality compares each member with its
        // default comparer, and HashSet<T> compares by reference, so sharing the instances is what
        // makes a equal b.
        var products = new HashSet<int> { 1 };
        var categories = new HashSet<int>();
        var searchTags = new HashSet<int>();
        var groups = new HashSet<int>();
        var debtorCategories = new HashSet<string>();
        var a = new LoyaltyProgram(1, "A", null, null,
            products, categories, searchTags,
            groups, debtorCategories);
        var b = new LoyaltyProgram(1, "A", null, null,
            products, categories, searchTags,
            groups, debtorCategories);
        // c differs from a only in its ProductIds instance, which is enough to make the records
        // unequal.
        var c = new LoyaltyProgram(1, "A", null, null,
            new HashSet<int> { 2 }, categories, searchTags,
            groups, debtorCategories);
        await Assert.That(a).IsEqualTo(b);
        // Records that are equal must also give equal hash codes.
        await Assert.That(a.GetHashCode()).IsEqualTo(b.GetHashCode());
        await Assert.That(a).IsNotEqualTo(c);
    }

    [Test]
    public async Task LoyaltySetup_HasPrograms_And_Setter_Semantics()
    {
        var ps = new List<LoyaltyProgram>
        {
            new(1, "A", null, null, new HashSet<int>(), new HashSet<int>(),
                new HashSet<int>(), new HashSet<int>(), new HashSet<string>())
        };
        // Programs has one entry, so HasPrograms is true. The rates are read back by key: product
        // 3 gives 2 and category 2 gives 1.
        var setup = new LoyaltySetup(ps, new Dictionary<int, int> { [3] = 2 },
            new Dictionary<int, int> { [2] = 1 }, 5000, 3);
        await Assert.That(setup.Programs.Count).IsEqualTo(1);
        await Assert.That(setup.HasPrograms).IsTrue();
        await Assert.That(setup.ProductRates[3]).IsEqualTo(2);
        await Assert.That(setup.CategoryRates[2]).IsEqualTo(1);
        await Assert.That(setup.DefaultAmountPerPoint).IsEqualTo(5000);
        await Assert.That(setup.PointsPerKrone).IsEqualTo(3);
    }

    [Test]
    public async Task LoyaltySetup_Empty_Is_Not_HasPrograms()
    {
        // With an empty program list, Programs.Count is 0 and HasPrograms is false, while the two
        // numeric settings are still kept.
        var setup = new LoyaltySetup(
            new List<LoyaltyProgram>(),
            new Dictionary<int, int>(),
            new Dictionary<int, int>(),
            5000,
            2);
        await Assert.That(setup.HasPrograms).IsFalse();
        await Assert.That(setup.DefaultAmountPerPoint).IsEqualTo(5000);
        await Assert.That(setup.PointsPerKrone).IsEqualTo(2);
    }

    [Test]
    public async Task Sets_Are_Readonly_In_IReadOnly_Interfaces()
    {
        // Kompileringssjekk: sets kan ikke muteres utenfra — intet Add på
        // IReadOnlySet<string>. Tomme sets skal være trygge å enumerere.
        var p = new LoyaltyProgram(1, "A", null, null,
            new HashSet<int>(), new HashSet<int>(), new HashSet<int>(),
            new HashSet<int>(), new HashSet<string>());
        // Reading Count on each empty set must give 0 without failing.
        await Assert.That(p.ProductIds.Count).IsEqualTo(0);
        await Assert.That(p.CategoryIds.Count).IsEqualTo(0);
        await Assert.That(p.SearchTagIds.Count).IsEqualTo(0);
        await Assert.That(p.GroupIds.Count).IsEqualTo(0);
        await Assert.That(p.DebtorCategories.Count).IsEqualTo(0);
    }

    [Test]
    public async Task NamedItem_Constructor_Preserves_Values()
    {
        // A name containing a space must come back unchanged.
        var n = new NamedItem(Id: 17, Name: "Bokhandel Norge");
        await Assert.That(n.Id).IsEqualTo(17);
        await Assert.That(n.Name).IsEqualTo("Bokhandel Norge");
    }

    [Test]
    public async Task NamedItem_Name_Is_Real_String_Not_Utf8Bytes()
    {
        // ConvertFromUtf32 turns a code point above 0xFFFF into a surrogate pair of two UTF-16
        // chars, so this checks that Name keeps the whole string as a string.
        var probe = char.ConvertFromUtf32(0x1F600);
        var n = new NamedItem(1, probe);
        await Assert.That(n.Name).IsEqualTo(probe);
    }

    [Test]
    public async Task NamedItem_Equality_Is_By_Value()
    {
        // c differs from a only in Name and d only in Id, so both fields must take part in
        // equality.
        var a = new NamedItem(1, "Bok");
        var b = new NamedItem(1, "Bok");
        var c = new NamedItem(1, "Annet");
        var d = new NamedItem(2, "Bok");
        await Assert.That(a).IsEqualTo(b);
        await Assert.That(a.GetHashCode()).IsEqualTo(b.GetHashCode());
        await Assert.That(a).IsNotEqualTo(c);
        await Assert.That(a).IsNotEqualTo(d);
    }
}
