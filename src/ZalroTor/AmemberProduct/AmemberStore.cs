/*
 * Maps subscription IDs to expiry times parsed from the login reply, and answers whether an ID is
 * present and not yet expired. The map is filled on login and cleared on logout.
 */
using System.Collections.Generic;
using System;

namespace ZalroTor.AmemberProduct
{
	public class AmemberStore
	{
		Dictionary<string, DateTime> _subscriptions;

		static AmemberStore _instance;

		AmemberStore()
		{
			_subscriptions = new Dictionary<string, DateTime>();
		}

		public static AmemberStore Singleton
		{
			get
			{
				return _instance ?? (_instance = new AmemberStore());
			}
		}

		public void SetAmemberSubscriptions(Dictionary<string, object> subscriptions)
		{
			foreach (var p in subscriptions) {
				_subscriptions.Add(p.Key, DateTime.Parse(p.Value.ToString()));
			}
		}

		public bool IsAmemberSubscriptionExistAndValid(string subscriptionID)
		{
			bool isExist = subscriptionID != null && _subscriptions.ContainsKey(subscriptionID);

			// The check compares against UtcNow, so an expiry exactly equal to now still counts as
			// valid.
			return isExist ? _subscriptions[subscriptionID] >= DateTime.UtcNow : false;
		}

		public void RemoveAmemberSubscriptions()
		{
			_subscriptions.Clear();
		}
	}
}
