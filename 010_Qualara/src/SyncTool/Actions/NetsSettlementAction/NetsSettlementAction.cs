/*
 * Turns one Nexi settlement CSV into a draft CSV and a summary of each settlement. ProcessFile
 * first reads the three account parameters and the per-transaction flag, then reads the
 * settlements with NexiSettlementFile. If the file has any settlements, it writes their draft
 * lines to '<input name>.kladde.csv' in the output folder. It returns one summary message per
 * settlement followed by the written path, or a single message when the file has none.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.NetsSettlementAction;

public class NetsSettlementAction : BaseFileStepAction
{
    public NetsSettlementAction(ModelController modelController) : base(modelController)
    {
    }

    public override string ActionName { get; } = "NetsSettlement";

    protected override string DefaultInputFileMask => "Nexigroup-*.csv";

    protected override string DefaultOutputFolder => "Kladde";

    public override string GetLocalizedActionName() => Resource.ActionNetsSettlement;

    /// <summary>
    /// Adds three account-number parameters and a boolean flag that defaults to false to the base
    /// parameters.
    /// </summary>
    public override List<ParameterInfo> GetParameters()
    {
        var parameters = base.GetParameters();

        parameters.Add(new ParameterInfo { ParameterName = "BankAccount" });
        parameters.Add(new ParameterInfo { ParameterName = "FeeAccount" });
        parameters.Add(new ParameterInfo { ParameterName = "ClearingAccount" });
        parameters.Add(new ParameterInfo
        {
            ParameterName = "ClearingPerTransaction",
            ParameterValue = "false",
            ParameterType = ParameterType.Boolean
        });

        return parameters;
    }

    protected override IEnumerable<string> ProcessFile(string inputFile, string outputFolder,
        StepSettings settings, CancellationToken cancellationToken)
    {
        var accounts = new NetsAccounts(
            Account(settings, "BankAccount"),
            Account(settings, "FeeAccount"),
            Account(settings, "ClearingAccount"));
        var perTransaction = settings.GetBooleanParameterValue("ClearingPerTransaction");

        var settlements = NexiSettlementFile.Read(inputFile);
        // An empty file yields only a message, so no folder or output file is created.
        if (settlements.Count == 0)
            return [$"'{Path.GetFileName(inputFile)}' has no settlement."];

        Directory.CreateDirectory(outputFolder);
        // Example: 'Nexigroup-a.csv' becomes 'Nexigroup-a.kladde.csv' inside outputFolder.
        var outputFile = Path.Combine(outputFolder,
            Path.GetFileNameWithoutExtension(inputFile) + ".kladde.csv");

        // Draft lines from all settlements go into one file, in settlement order.
        NexiSettlementFile.WriteDraftCsv(outputFile,
            settlements.SelectMany(it => NexiSettlementFile.ToDraftLines(it, accounts, perTransaction)));

        return settlements
            .Select(it =>
                $"Nets {it.SettlementNumber}, paid out {it.PayoutDate:dd-MM-yyyy}: {it.Transactions.Count} sales {it.Sales:N2} − fees {it.Fees:N2} = {it.Payout:N2}.")
            .Append($"Wrote '{outputFile}'.");
    }

    /// <summary>
    /// Resolves the value through SetParameters and trims it. Only a positive integer is accepted;
    /// empty, zero, negative or non-numeric values throw, so the step fails before the file is
    /// read.
    /// </summary>
    private int Account(StepSettings settings, string parameter)
    {
        var value = _modelController.SetParameters(settings.GetParameterValue(parameter))?.Trim();

        return int.TryParse(value, out var account) && account > 0
            ? account
            : throw new Exception($"'{parameter}' must be set to an account number.");
    }
}
