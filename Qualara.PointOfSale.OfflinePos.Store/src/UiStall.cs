using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Watches the UI thread for stalls. Work that may hold it up marks itself first; when the UI thread does not answer
/// in time, the last mark tells what was running, and the stall is written to the trace.
/// </summary>
public sealed class UiStall(TimeProvider time)
{
	private static readonly TimeSpan Interval = TimeSpan.FromSeconds(1);
	private static readonly TimeSpan Limit = TimeSpan.FromSeconds(2);
	private volatile Marked? _last;

	/// <summary>Notes what is about to run; the file is filled in by the compiler.</summary>
	public void Mark(string what, [CallerFilePath] string file = "") => _last = new Marked(what, Path.GetFileName(file));

	/// <summary>Starts the watch; <paramref name="post"/> runs an action on the UI thread.</summary>
	public void Start(Action<Action> post) => _ = Task.Run(async () =>
	{
		while (true)
		{
			var answered = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
			var sent = time.GetTimestamp();
			post(() => answered.TrySetResult());
			if (await Task.WhenAny(answered.Task, Task.Delay(Limit, time)) != answered.Task)
			{
				var last = _last;
				await answered.Task;
				Trace.WriteLine($"UI thread stalled {time.GetElapsedTime(sent).TotalSeconds:0.0} s, last mark: {last?.What} ({last?.File})");
			}
			await Task.Delay(Interval, time);
		}
	});

	private sealed record Marked(string What, string File);
}
