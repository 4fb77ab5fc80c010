using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NLog;

namespace Qualara.SyncTool.Common;

/// <summary>
/// Returns an assembly's types like <c>Assembly.GetTypes()</c>, but with its
/// ReflectionTypeLoadException unwrapped: the types that did load are returned, and the
/// loader failures are logged (deduplicated) so a type that silently drops out
/// leaves a trace.
/// </summary>
public static class AssemblyTypeExtensions
{
	private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

	public static IEnumerable<Type> GetLoadableTypes(this Assembly assembly)
	{
		try
		{
			return assembly.GetTypes();
		}
		catch (ReflectionTypeLoadException exception)
		{
			// Many types usually fail for the same missing dependency, so each type-and-message
			// pair is logged once.
			var loggedSignatures = new HashSet<string>(StringComparer.Ordinal);
			foreach (var loaderException in exception.LoaderExceptions.OfType<Exception>())
			{
				var signature = loaderException.GetType().Name + ": " + loaderException.Message;
				if (loggedSignatures.Add(signature))
				{
					Logger.Error(loaderException, "GetLoadableTypes: a type in '" + assembly.GetName().Name + "' could not be loaded — " + signature);
				}
			}
			// Types contains null for each type that failed to load; OfType drops them.
			return exception.Types.OfType<Type>();
		}
	}
}
