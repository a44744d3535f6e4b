using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
	/// <summary>
	/// The weather of the sky. DayTimeController changes it from time to time: clear, cloudy or
	/// stormy, with rain around the player and thunder in a storm.
	/// </summary>
	public class SkyWeather : MonoBehaviour
	{
		public enum WeatherType
		{
			Clear,
			Cloudy,
			Stormy
		}

		public WeatherType Type;
		public GameObject CloudyObject;
		public GameObject StormyObject;

		public void ChangeWeather(PlayerViewController player)
		{
			Type = (WeatherType)Random.Range(0, 3);

			if (CloudyObject != null)
				CloudyObject.SetActive(Type == WeatherType.Cloudy);
			if (StormyObject != null)
				StormyObject.SetActive(Type == WeatherType.Stormy);

			if (player != null)
			{
				if (player.RainObject != null)
					player.RainObject.SetActive(Type == WeatherType.Stormy);
				if (Type == WeatherType.Stormy && player.GameManager != null)
					player.GameManager.SoundManager.PlaySound("thunder");
			}
		}
	}
}
