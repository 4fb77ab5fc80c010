/*
 * Holds the current session's connection details, where each property reads the model's saved
 * settings until a value is set here. Setting a property to null restores that fallback, because
 * the getter then reads the settings again. Changing tenant, user, platform or password calls
 * ClearToken, which empties the token here and in the saved settings, so the next Token read
 * returns null. Setters raise a change notification only when the stored field actually changes.
 * Password, one-time password and its request flag have no settings fallback.
 */
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Common;

public class ActiveSessionInfo : NotificationProcess
{
	private string _targetPlatform;

	private string _tenant;

	private string _token;

	private string _user;

	/// <summary>
	/// Supplies the fallback for every property left unset here, and holds the saved token that
	/// ClearToken also wipes.
	/// </summary>
	private readonly Model _model;

	private string _organizationalUnit;

	/// <summary>
	/// Nullable so that null means "not set here" and the getter falls back to the settings; an
	/// explicit 0 is stored and overrides the saved id.
	/// </summary>
	private int? _organizationalUnitId;

	private string _password;

	private string _oneTimePassword;

	private bool _isOneTimePasswordRequested;

	public string Tenant
	{
		get
		{
			return _tenant ?? _model.Settings.Tenant;
		}
		set
		{
			if (_tenant == value)
			{
				return;
			}
			_tenant = value;
			// A new tenant invalidates the token: both the local and the saved token become null.
			ClearToken();
			RaisePropertyChanged("Tenant");
		}
	}

	public string User
	{
		get
		{
			return _user ?? _model.Settings.User;
		}
		set
		{
			if (_user == value)
			{
				return;
			}
			_user = value;
			ClearToken();
			RaisePropertyChanged("User");
		}
	}

	public string TargetPlatform
	{
		get
		{
			return _targetPlatform ?? _model.Settings.TargetPlatform;
		}
		set
		{
			if (_targetPlatform == value)
			{
				return;
			}
			_targetPlatform = value;
			ClearToken();
			RaisePropertyChanged("TargetPlatform");
		}
	}

	public string Token
	{
		get
		{
			return _token ?? _model.Settings.Token;
		}
		set
		{
			if (_token == value)
			{
				return;
			}
			_token = value;
			RaisePropertyChanged("Token");
		}
	}

	public string OrganizationalUnit
	{
		get
		{
			return _organizationalUnit ?? _model.Settings.OrganizationalUnit;
		}
		set
		{
			if (_organizationalUnit == value)
			{
				return;
			}
			_organizationalUnit = value;
			RaisePropertyChanged("OrganizationalUnit");
		}
	}

	public int OrganizationalUnitId
	{
		get
		{
			return _organizationalUnitId ?? _model.Settings.OrganizationalUnitId;
		}
		set
		{
			if (_organizationalUnitId == value)
			{
				return;
			}
			_organizationalUnitId = value;
			RaisePropertyChanged("OrganizationalUnitId");
		}
	}

	public string Password
	{
		get
		{
			return _password;
		}
		set
		{
			// There is no settings fallback, so null means no password; any real change also
			// discards the token.
			if (!(value == _password))
			{
				_password = value;
				ClearToken();
				RaisePropertyChanged("Password");
			}
		}
	}

	public string OneTimePassword
	{
		get
		{
			return _oneTimePassword;
		}
		set
		{
			if (_oneTimePassword == value)
			{
				return;
			}
			_oneTimePassword = value;
			RaisePropertyChanged("OneTimePassword");
		}
	}

	public bool IsOneTimePasswordRequested
	{
		get
		{
			return _isOneTimePasswordRequested;
		}
		set
		{
			if (_isOneTimePasswordRequested == value)
			{
				return;
			}
			_isOneTimePasswordRequested = value;
			RaisePropertyChanged("IsOneTimePasswordRequested");
		}
	}

	public bool HasCredentials
	{
		get
		{
			// A user name is always required; with neither platform nor tenant set, a user name
			// alone is enough.
			if (string.IsNullOrWhiteSpace(TargetPlatform) && string.IsNullOrWhiteSpace(Tenant))
			{
				return !string.IsNullOrWhiteSpace(User);
			}
			return !string.IsNullOrWhiteSpace(User);
		}
	}

	public ActiveSessionInfo(Model model)
	{
		_model = model;
	}

	public override string ToString()
	{
		// Reads the backing fields, so a value inherited from the settings prints as blank.
		return $"Platform: {_targetPlatform} Tenant: {_tenant} Organizational Unit. {_organizationalUnit} User: {_user}";
	}

	public void ClearToken()
	{
		// This only clears the local override; without also nulling the settings token, the getter
		// would fall back to the saved one.
		Token = null;
		_model.Settings.Token = null;
		RaisePropertyChanged("Token");
	}
}
