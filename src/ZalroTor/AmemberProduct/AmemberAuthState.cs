/*
 * A process-wide logged-in flag that starts false and is not persisted. It raises PropertyChanged
 * with the name IsLoggedIn only when the value actually flips.
 */
using System.ComponentModel;

namespace ZalroTor.AmemberProduct
{
	public class AmemberAuthState: INotifyPropertyChanged
	{
		static AmemberAuthState _instance;
		public event PropertyChangedEventHandler PropertyChanged;

		bool _isLoggedIn;

		AmemberAuthState()
		{
		}

		public static AmemberAuthState Singleton
		{
			get
			{
				return _instance ?? (_instance = new AmemberAuthState());
			}
		}

		public bool IsLoggedIn
		{
			get { return _isLoggedIn; }
			set
			{
				// Setting the same value again raises nothing.
				if (_isLoggedIn != value) {
					_isLoggedIn = value;
					if (PropertyChanged != null) {
						PropertyChanged(this, new PropertyChangedEventArgs("IsLoggedIn"));
					}
				}
			}
		}
	}
}
