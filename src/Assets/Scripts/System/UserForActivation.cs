// учетная запись компании для активации: лицензии из списка пользователей, активации и их отмены из списка активаций
public class UserForActivation
{
	/// <summary>
	/// Company credentials; the parameterless constructor leaves both as empty strings.
	/// </summary>
	public string companyLogin = string.Empty;
	public string companyPassword = string.Empty;

	/// <summary>
	/// Licenses bought per platform; with the activation and cancel counters below, they give the
	/// remaining count.
	/// </summary>
	public int licensesCount_terminal;
	public int licensesCount_pc;
	public int licensesCount_online;
	public int licensesCount_mobile;

	/// <summary>
	/// Activations used per platform; only these counters have a setter.
	/// </summary>
	public int activations_terminal;
	public int activations_pc;
	public int activations_online;
	public int activations_mobile;

	/// <summary>
	/// Cancelled activations per platform; each one returns a license to the pool.
	/// </summary>
	public int cancels_terminal;
	public int cancels_pc;
	public int cancels_online;
	public int cancels_mobile;

	/// <summary>
	/// Leaves every field at its default, so all counters start at zero.
	/// </summary>
	public UserForActivation()
	{
	}

	public UserForActivation(string _companyLogin, string _companyPassword)
	{
		companyLogin = _companyLogin;
		companyPassword = _companyPassword;
	}

	/// <summary>
	/// Terminal, PC and Online are checked in turn; any other value, Mobile included, reads the
	/// mobile counter. The other getters and the setter below follow the same rule.
	/// </summary>
	public int GetLicensesCount(Platform _platform)
	{
		if (_platform == Platform.Terminal) return licensesCount_terminal;
		if (_platform == Platform.PC) return licensesCount_pc;
		if (_platform == Platform.Online) return licensesCount_online;
		return licensesCount_mobile;
	}

	public int GetActivationsCount(Platform _platform)
	{
		if (_platform == Platform.Terminal) return activations_terminal;
		if (_platform == Platform.PC) return activations_pc;
		if (_platform == Platform.Online) return activations_online;
		return activations_mobile;
	}

	public void SetActivationsCount(Platform _platform, int _value)
	{
		if (_platform == Platform.Terminal) activations_terminal = _value;
		else if (_platform == Platform.PC) activations_pc = _value;
		else if (_platform == Platform.Online) activations_online = _value;
		else activations_mobile = _value;
	}

	public int GetCancelsCount(Platform _platform)
	{
		if (_platform == Platform.Terminal) return cancels_terminal;
		if (_platform == Platform.PC) return cancels_pc;
		if (_platform == Platform.Online) return cancels_online;
		return cancels_mobile;
	}

	// осталось лицензий: всего - активировано + отменено активаций
	public int GetAvailableLicensesCount(Platform _platform)
	{
		// For example, 10 licenses, 7 activations and 2 cancels leave 10 − 7 + 2 = 5. The result
		// is not clamped, so it drops below zero when activations exceed licenses plus cancels.
		return GetLicensesCount(_platform) - GetActivationsCount(_platform) + GetCancelsCount(_platform);
	}
}
