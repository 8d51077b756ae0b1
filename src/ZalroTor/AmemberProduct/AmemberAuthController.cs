/*
 * Drives the login panel. Awake hooks AuthOk and AuthFailed into the static callbacks of
 * AmemberController. Start retries stored credentials once. The button handlers open or close the
 * window, validate and send the typed credentials, or log out. A successful reply hides the panel,
 * saves the field contents, sets the shared logged-in flag and fills the subscription store, and
 * the login and logout buttons follow that flag through its change event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.ComponentModel;

namespace ZalroTor.AmemberProduct
{
	public class AmemberAuthController : MonoBehaviour
	{

		[Header("Auth Window Panel")]
		[SerializeField] private GameObject authWindow;
		[SerializeField] private GameObject loader;
		[SerializeField] private InputField loginInputField;
		[SerializeField] private InputField passwordInputField;

		[Header("Top Panel Buttons")]
		[SerializeField] private GameObject _loginButton;
		[SerializeField] private GameObject _logoutButton;

		private void Awake()
		{
			// These are assignments rather than additions, so the controller that wakes last owns
			// the callbacks. They are set before Start can send a request.
			AmemberController.AuthOk = AuthOk;
			AmemberController.AuthFailed = AuthFailed;
		}

		private void Start()
		{
			// Auto-login runs only if this session is not already logged in and both stored
			// strings are non-empty. The result arrives later through AuthOk or AuthFailed.
			if (!AmemberAuthState.Singleton.IsLoggedIn && AmemberAuthData.Singleton.IsAuthDataExist())
			{
				// AuthOk saves the fields, so they hold the stored credentials.
				loginInputField.text = AmemberAuthData.Singleton.Login;
				passwordInputField.text = AmemberAuthData.Singleton.Password;
				AmemberController.RequestAmamberProduct(AmemberAuthData.Singleton.Login, AmemberAuthData.Singleton.Password);
			}
		}

		private void OnEnable()
		{
			// The buttons are synced at once, because changes made while this object was disabled
			// raised no handler call here.
			EnableLogin(!AmemberAuthState.Singleton.IsLoggedIn);
			AmemberAuthState.Singleton.PropertyChanged += OnAmemberAuthStateChanged;
		}

		private void OnDisable()
		{
			// The state singleton outlives this component. Without this removal, it would keep
			// invoking the handler after the component is disabled.
			AmemberAuthState.Singleton.PropertyChanged -= OnAmemberAuthStateChanged;
		}

		void OnAmemberAuthStateChanged(object sender, PropertyChangedEventArgs args)
		{
			// This name must match the string that the state's setter raises.
			if (args.PropertyName == "IsLoggedIn")
			{
				EnableLogin(!AmemberAuthState.Singleton.IsLoggedIn);
			}
		}

		private void EnableLogin(bool enable)
		{
			_loginButton.SetActive(enable);
			_logoutButton.SetActive(!enable);
		}

		void Authentificate()
		{
			// The trimmed values are the ones that get validated and sent. SaveAuthData trims the
			// same fields again, so the stored pair matches.
			string login = loginInputField.text.Trim();
			string password = passwordInputField.text.Trim();

			if (ValidateAuthData(login, password))
			{
				// AuthOk or AuthFailed hides the loader again.
				loader.SetActive(true);
				AmemberController.RequestAmamberProduct(login, password);
			}
		}

		bool ValidateAuthData(string login, string password)
		{
			// Login is checked first, so if both are empty only the login warning shows. No
			// request is sent.
			if (string.IsNullOrEmpty(login))
			{
				DialogBoxes.CallErrorBox("Warrning", "Login field can't be empty");
				return false;
			}
			else if (string.IsNullOrEmpty(password))
			{
				DialogBoxes.CallErrorBox("Warrning", "Password field can't be empty");
				return false;
			}

			return true;
		}

		void LogOut()
		{
			// Clearing the stored pair stops auto-login next time. The flag change swaps the
			// buttons through the handler, and the emptied store makes every subscription check
			// return false.
			AmemberAuthData.Singleton.RemoveAuthData();
			AmemberAuthState.Singleton.IsLoggedIn = false;
			AmemberStore.Singleton.RemoveAmemberSubscriptions();
		}

		void AuthOk(System.Collections.Generic.Dictionary<string, object> subscriptions)
		{
			loader.SetActive(false);
			authWindow.SetActive(false);
			// Saves from the input fields, not from the response, so what gets stored is whatever
			// the fields hold when the reply arrives.
			SaveAuthData();

			AmemberAuthState.Singleton.IsLoggedIn = true;
			AmemberStore.Singleton.SetAmemberSubscriptions(subscriptions);
		}

		void AuthFailed(string errorMessage)
		{
			loader.SetActive(false);
			DialogBoxes.CallErrorBox("Auth error", errorMessage);
		}

		void SaveAuthData()
		{
			string login = loginInputField.text.Trim();
			string password = passwordInputField.text.Trim();

			AmemberAuthData.Singleton.Login = login;
			AmemberAuthData.Singleton.Password = password;
			AmemberAuthData.Singleton.SaveAuthData();
		}

		public void OnLogInButtonClick()
		{
			authWindow.SetActive(true);
		}

		public void OnLogOutButtonClick()
		{
			LogOut();
		}

		public void OnAuthButtonClick()
		{
			Authentificate();
		}

		public void OnCancelButtonClick()
		{
			authWindow.SetActive(false);
		}

	}
}
