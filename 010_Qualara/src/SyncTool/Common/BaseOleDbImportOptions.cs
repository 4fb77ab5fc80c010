/*
 * OLE DB import options; when built from a model, they copy the active step's query, or null if
 * there is no active step.
 */
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Common;

public class BaseOleDbImportOptions : BaseImportOptions
{
	public bool SucceedEvenIfNoInputFile { get; set; }

	public BaseOleDbImportOptions()
	{
	}

	public BaseOleDbImportOptions(Model model)
	{
		Query = model.Settings.ActiveStepSettings?.Query;
	}
}
