/*
 * Holds one login and password pair in a lazily created singleton, loaded from PlayerPrefs on
 * first access. The setters change only memory, so SaveAuthData must be called to persist them.
 * RemoveAuthData clears both memory and the stored keys.
 */
using UnityEngine;

namespace ZalroTor.AmemberProduct
{
	public class AmemberAuthData
	{
		static AmemberAuthData _instance;

		string _login;
		string _password;

		AmemberAuthData()
		{
			_login = PlayerPrefs.GetString("UserAmemberAuthLogin", string.Empty);
			_password = PlayerPrefs.GetString("UserAmemberAuthPass", string.Empty);
		}

		public static AmemberAuthData Singleton
		{
			get
			{
				return _instance ?? (_instance = new AmemberAuthData());
			}
		}

		public string Login
		{
			get { return _login; }
			set
			{
				// string.Compare accepts null on either side, and an equal value leaves the field
				// untouched.
				if (string.Compare(_login, value) != 0) {
					_login = value;
				}
			}
		}

		public string Password
		{
			get { return _password; }
			set
			{
				if (string.Compare(_password, value) != 0) {
					_password = value;
				}
			}
		}

		public void SaveAuthData()
		{
			PlayerPrefs.SetString("UserAmemberAuthLogin", _login);
			PlayerPrefs.SetString("UserAmemberAuthPass", _password);
		}

		public void RemoveAuthData()
		{
			_login = string.Empty;
			_password = string.Empty;

			PlayerPrefs.DeleteKey("UserAmemberAuthLogin");
			PlayerPrefs.DeleteKey("UserAmemberAuthPass");
		}

		public bool IsAuthDataExist()
		{
			// Both strings must be non-empty, so a stored login with an empty password counts as
			// absent.
			return !string.IsNullOrEmpty(_login) && !string.IsNullOrEmpty(_password);
		}
	}
}
