#nullable enable
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Hvem kassen er. Kasse, operatør og numre-blok er parret med serveren og huskes her.
/// Operatør skifter hurtigt og underskriver med PIN-koden. <br/>
/// Bonnumrene kassen udsteder er dens egne — se <see cref="NextNumber"/>.
/// </summary>
public sealed class DeviceIdentity(Outbox outbox)
{
    private const string RegisterIdKey = "cash_register_id";
    private const string RegisterNameKey = "cash_register_name";
    private const string OperatorIdKey = "operator_user_id";
    private const string OperatorNameKey = "operator_name";
    private const string DeviceIdKey = "device_id";
    private const string BlockStartKey = "block_start";
    private const string BlockEndKey = "block_end";

    /// <summary>Under dette antal bliver «numrene er næsten brugt op» værd at sige til sælgeren.</summary>
    public const long LowOnNumbers = 1000;

    public int? CashRegisterId => int.TryParse(outbox.GetSetting(RegisterIdKey), CultureInfo.InvariantCulture, out var id) ? id : null;
    public string? CashRegisterName => outbox.GetSetting(RegisterNameKey);
    public int? OperatorUserId => int.TryParse(outbox.GetSetting(OperatorIdKey), CultureInfo.InvariantCulture, out var id) ? id : null;
    public string? OperatorName => outbox.GetSetting(OperatorNameKey);

    /// <summary>En kasse er klar til salg når den har både sig selv og et numersæt.</summary>
    public bool IsPaired => CashRegisterId is not null && Block is not null;
    public bool HasOperator => OperatorUserId is not null;

    public Guid DeviceId
    {
        get
        {
            if (Guid.TryParse(outbox.GetSetting(DeviceIdKey), out var id))
            {
                return id;
            }

            // The first read creates and stores an id, and later reads return that same id.
            id = Guid.NewGuid();
            outbox.SetSetting(DeviceIdKey, id.ToString());
            return id;
        }
    }

    /// <summary>
    /// Det numersæt serveren har udleveret til kassen — og den eneste kilde til <see cref="NextNumber"/>.
    /// </summary>
    public NumberBlock? Block
    {
        get
        {
            // Start and end are stored as separate settings. If either is missing or unparsable,
            // the device counts as having no block.
            if (!long.TryParse(outbox.GetSetting(BlockStartKey), CultureInfo.InvariantCulture, out var start)
                || !long.TryParse(outbox.GetSetting(BlockEndKey), CultureInfo.InvariantCulture, out var end))
            {
                return null;
            }
            return new NumberBlock(start, end);
        }
    }

    /// <summary>Hvor mange numre der er tilbage i sættet.</summary>
    public long NumbersLeft
    {
        get
        {
            var block = Block;
            // This is the block size minus the numbers already drawn in its series. Example: a
            // block of 1–5000 with 3 numbers drawn leaves 4997. There is no block when it is not
            // paired.
            return block is null ? 0L : (block.End - block.Start + 1L) - outbox.CurrentNumber(Series(block));
        }
    }

    public event Action? Changed;

    /// <summary>
    /// Kassen får sig selv og det numersæt serveren har udset den, i samme handling.
    /// </summary>
    public void Pair(CashRegisterInfo register, NumberBlock block)
    {
        outbox.SetSetting(RegisterIdKey, register.Id.ToString(CultureInfo.InvariantCulture));
        outbox.SetSetting(RegisterNameKey, register.Name);
        // Setting the register before the block means Changed fires only once both are stored.
        UseBlock(block);
    }

    public void UseBlock(NumberBlock block)
    {
        outbox.SetSetting(BlockStartKey, block.Start.ToString(CultureInfo.InvariantCulture));
        outbox.SetSetting(BlockEndKey, block.End.ToString(CultureInfo.InvariantCulture));
        Changed?.Invoke();
    }

    /// <summary>
    /// Næste ledige nummer — og løb det ud, kastes der.
    /// </summary>
    public long NextNumber()
    {
        var block = Block ?? throw new InvalidOperationException(Store.Localization.Texts.L("Kassen er ikke sat op med bonnumre endnu"));
        // The series counter starts at 1, so the first number is block.Start. Example: Start 5000
        // and counter 3 give 5002.
        var number = block.Start + outbox.NextNumber(Series(block)) - 1;
        // The counter has already moved on when this throws, so each later call keeps throwing
        // until a new block is used.
        if (number > block.End)
        {
            throw new InvalidOperationException(Store.Localization.Texts.L("Kassens bonnumre er brugt op — den skal have forbindelse og hente nye"));
        }
        return number;
    }

    /// <summary>Sættet har tallet i sin egen tæller — skifter sættet, begynder den forfra.</summary>
    private static string Series(NumberBlock block) =>
        "block:" + block.Start.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Skift sælger midt i dagen. Kassen løber videre på det samme numersæt.
    /// </summary>
    public void SignIn(OperatorInfo user)
    {
        outbox.SetSetting(OperatorIdKey, user.UserId.ToString(CultureInfo.InvariantCulture));
        outbox.SetSetting(OperatorNameKey, user.Name);
        Changed?.Invoke();
    }

    public void SignOut()
    {
        // Storing null clears the operator, so HasOperator becomes false.
        outbox.SetSetting(OperatorIdKey, null);
        outbox.SetSetting(OperatorNameKey, null);
        Changed?.Invoke();
    }

    /// <summary>Operatørens egen PIN-test — uden hash er der ingen PIN at kontrollere.</summary>
    public static bool IsPinCorrect(OperatorInfo user, string pin)
    {
        if (user.PinHash is null)
        {
            // With no PIN hash, any PIN, including an empty one, is accepted.
            return true;
        }
        // The hash covers the user id as well, so the same PIN hashes differently for each user.
        // The stored hash is upper-cased to match ToHexString's upper-case output.
        var expected = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes($"qualara-pos-pin:{user.UserId}:{pin}")));
        // A fixed-time comparison, so the match time does not depend on how many leading
        // characters agree.
        return CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(user.PinHash.ToUpperInvariant()));
    }
}
