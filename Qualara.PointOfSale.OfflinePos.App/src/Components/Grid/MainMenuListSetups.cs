/*
 * Keeps one pending setup name per list name: Request overwrites any earlier name and raises
 * Requested, and Take consumes it, while Changed is a separate broadcast with no arguments.
 */
using System;
using System.Collections.Concurrent;

namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

public sealed class MainMenuListSetups
{
    readonly ConcurrentDictionary<string, string> _pending = new(StringComparer.Ordinal);

    public event Action<string, string>? Requested;

    public void Request(string listName, string setupName)
    {
        _pending[listName] = setupName;
        Requested?.Invoke(listName, setupName);
    }

    /// <summary>
    /// A second Take for the same list returns null until Request is called again.
    /// </summary>
    public string? Take(string listName) =>
        _pending.TryRemove(listName, out var setup) ? setup : null;

    public event Action? Changed;

    public void NotifyChanged() => Changed?.Invoke();
}
