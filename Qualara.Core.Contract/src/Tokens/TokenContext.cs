/*
 * Keeps an ambient token for each async flow. BeginScope installs a new context, and disposing the
 * returned scope puts the previous context back, so nested scopes must be disposed innermost
 * first. Outside any scope, callers get the shared Empty context.
 */
using Qualara.Core.Contract.Threading;

namespace Qualara.Core.Contract.Tokens;

public class TokenContext : ITokenContext
{
    private static readonly IAsyncLocalStorage<TokenContext> _tokenContextStorage = new AsyncLocalStorage<TokenContext>();

    private static TokenContext? CurrentContext
    {
        get => _tokenContextStorage.Get();
        set => _tokenContextStorage.Set(value);
    }

    public static readonly ITokenContext Empty = new TokenContext("");

    private readonly string _token;

    public TokenContext(string token)
    {
        _token = token;
    }

    /// <summary>
    /// Falls back to Empty when no scope is active in this flow, so callers never get null.
    /// </summary>
    public static ITokenContext Current => CurrentContext ?? Empty;

    public string GetCurrentToken() => _token;

    public static IDisposable BeginScope(string token) => new TokenScope(token);
    public static IDisposable BeginScope(ITokenContext tokenContext) => BeginScope(tokenContext.GetCurrentToken());

    private class TokenScope : IDisposable
    {
        private readonly TokenContext? _prevScope;

        public TokenScope(string token)
        {
            // The outer context is captured before it is replaced so that Dispose can restore it;
            // with no outer scope it is null, and Current then falls back to Empty.
            _prevScope = CurrentContext;
            CurrentContext = new TokenContext(token);
        }

        public void Dispose()
        {
            CurrentContext = _prevScope;
        }
    }
}
