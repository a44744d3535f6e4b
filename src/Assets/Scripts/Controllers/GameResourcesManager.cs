using UnityEngine;

namespace Assets.Scripts.Controllers
{
	/// <summary>
	/// Менеджер игровых ресурсов.
	/// Возможные ресурсы:
	/// 1 - Игровые народные префабы взаимодействующие с UI.
	/// 2 - Текстуры рукоделия.
	/// </summary>
	public class GameResourcesManager : MonoBehaviour
	{
		private GameManager _gameManager;

		/// <summary>
		/// Инициализирует менеджер передачей ссылки private GameManager _gameManager на экземпляр GameManager'а.
		/// </summary>
		/// <param name="gameManager"></param>
		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		/// <summary>
		/// Загружает GameObject по указанному пути и возвращает его.
		/// </summary>
		/// <param name="pathToPrefab">Путь по которому необходимо получить объект префаба GameObject.</param>
		/// <returns>Возвращает созданный префаб.</returns>
		public GameObject Instantiate(string pathToPrefab)
		{
			var loadedPrefab = Resources.Load<GameObject>(pathToPrefab);
			// A missing prefab returns null without logging, unlike LoadPrefab.
			if (loadedPrefab == null)
			{
				return null;
			}
			// The argument is a GameObject, so this resolves to Object.Instantiate and does not
			// call this method again.
			return Instantiate(loadedPrefab);
		}

		/// <summary>
		/// Метод, возвращяющий префаб по указанному пути.
		/// </summary>
		/// <param name="pathToPrefab">Путь по которому необходимо получить объект префаба GameObject.</param>
		/// <returns>Префаб по указанному пути.</returns>
		public GameObject LoadPrefab(string pathToPrefab)
		{
			var loadedPrefab = Resources.Load<GameObject>(pathToPrefab);
			if (loadedPrefab == null)
			{
				Debug.LogError(pathToPrefab + " not exist");
				return null;
			}
			return loadedPrefab;
		}

		public GameObject AddChild(GameObject parent, string pathToPrefab)
		{
			var prefab = Resources.Load<GameObject>(pathToPrefab);
			if (prefab == null)
			{
				return null;
			}
			// NGUITools.AddChild parents the new instance under the given object.
			return NGUITools.AddChild(parent, prefab);
		}
	}
}
