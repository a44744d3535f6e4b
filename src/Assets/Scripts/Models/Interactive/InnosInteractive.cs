using Assets.Scripts.Controllers;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class InnosInteractive : MonoBehaviour, IBaseInteractive
    {
        public GameObject InnosPanel;

        GameManager _gameManager;

        InnosPanel _innosPanel;

        public string IsNotUsingLocalization
        {
            get { return null; }
        }

        public bool IsUsing()
        {
            return true;
        }

        public void Hide()
        {
        }

        public bool Use()
        {
            // The panel comes only after Init's wait; before then a use does nothing.
            if (_innosPanel == null)
                return true;
            _innosPanel.Show();
            return true;
        }
        // Use this for initialization
        void Start()
        {
            StartCoroutine(Init());
        }

        /// <summary>
        /// _innosPanel exists only after this coroutine finishes, about two seconds after Start.
        /// Use does nothing until then.
        /// </summary>
        IEnumerator Init()
        {
            yield return new WaitForSeconds(2);

            _gameManager = FindObjectOfType<GameManager>();

            yield return new WaitForEndOfFrame();

            _innosPanel = _gameManager.DisplayManager.ShowView(InnosPanel) as InnosPanel;

            _innosPanel.Init(_gameManager);
            _innosPanel.Hide();
        }
    }
}
