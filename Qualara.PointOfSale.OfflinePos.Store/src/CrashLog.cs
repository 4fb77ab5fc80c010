using System;
using System.IO;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// A file in the program's own folder for something that went wrong: the words shown to the person
/// are not enough to find out why, and nothing else in the program remembers. What is in the file
/// can be taken once, which empties it.
/// </summary>
public sealed class CrashLog
{
	private readonly string _folder;
	private readonly TimeProvider _time;

	public CrashLog(string folder, TimeProvider time)
	{
		_folder = folder;
		_time = time;
	}

	private string FilePath => Path.Combine(_folder, "crash.log");

	public void Record(Exception error, string where)
	{
		var text = $"=== {_time.GetLocalNow():yyyy-MM-dd HH:mm:ss zzz} {where}{Environment.NewLine}{error}{Environment.NewLine}";
		lock (_gate)
		{
			// A log that cannot be written down must not be the thing that stops answering.
			try
			{
				// The whole file is read and written again, so the cost of each record grows with
				// the file, up to MaxChars.
				var previous = File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
				// Enough for the last few unhandled exceptions, not the whole history. The program re-running a failing background
				// job is exactly how such a file could grow for ever otherwise.
				var combined = previous + text;
				// Keeps the last 200,000 characters, so the oldest entry may be cut in the middle.
				File.WriteAllText(FilePath, combined.Length > MaxChars ? combined[^MaxChars..] : combined);
			}
			catch (IOException)
			{
			}
		}
	}

	/// <summary>Returns what has been recorded and empties the file, or null when there is nothing.</summary>
	public string? Take()
	{
		lock (_gate)
		{
			if (!File.Exists(FilePath))
			{
				return null;
			}

			var text = File.ReadAllText(FilePath);
			// Deleted rather than emptied, so Record and Take after this see no file until
			// something new is written.
			File.Delete(FilePath);
			return text.Length == 0 ? null : text;
		}
	}

	/// <summary>Put back what <see cref="Take"/> returned, for when the message itself could not be delivered either.</summary>
	public void PutBack(string text)
	{
		lock (_gate)
		{
			var recorded = File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
			// The returned text goes in front, so anything recorded since Take still follows the
			// older text. The length is not capped here.
			File.WriteAllText(FilePath, text + recorded);
		}
	}

	/// <summary>
	/// Catches what nothing else does: an exception that reaches the top of a thread, or a task that
	/// throws and is never awaited.
	/// </summary>
	public void WatchUnhandled()
	{
		AppDomain.CurrentDomain.UnhandledException += (_, e) =>
		{
			if (e.ExceptionObject is Exception error)
			{
				Record(error, e.IsTerminating ? "unhandled, the app closed" : "unhandled");
			}
		};
		TaskScheduler.UnobservedTaskException += (_, e) =>
		{
			Record(e.Exception, "unobserved task");
			// Marks it observed so it is not raised again.
			e.SetObserved();
		};
	}

	private readonly object _gate = new();

	/// <remarks>The most the file keeps; older text is cut off from the front.</remarks>
	private const int MaxChars = 200_000;
}
