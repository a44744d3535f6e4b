/*
 * Passes session, screen and event logging to a GoogleAnalyticsV3 component in the scene, looking
 * for it again on each call until one is found. While none exists, each call only logs a warning.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	public class AnalyticsSystem : MonoBehaviour
	{
		private GoogleAnalyticsV3 _googleAnalytics;

		public void StartSession()
		{
			if (PrepareAnalyticsSystem())
			{
				_googleAnalytics.StartSession();
			}
		}

		public void LogScreen(string screen)
		{
			if (PrepareAnalyticsSystem())
			{
				_googleAnalytics.LogScreen(screen);
			}
		}

		public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 1)
		{
			if (PrepareAnalyticsSystem())
			{
				_googleAnalytics.LogEvent(eventCategory, eventAction, eventLabel, value);
			}
		}

		/// <summary>
		/// The component is cached once found, so the scene search repeats only while none has been
		/// found.
		/// </summary>
		private bool PrepareAnalyticsSystem()
		{
			if (_googleAnalytics == null)
			{
				_googleAnalytics = FindObjectOfType<GoogleAnalyticsV3>();
			}

			if (_googleAnalytics == null)
			{
				Debug.LogWarning("Analytics System Not Found");
			}

			return _googleAnalytics != null;
		}
	}
}
