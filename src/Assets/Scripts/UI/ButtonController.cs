/*
 * Gives a UI object press feedback: pressing changes its scale by ScaleSize on every axis and can
 * play a sound, and releasing sets its scale back to one.
 */
using UnityEngine;

namespace Assets.Scripts.UI {
    public class ButtonController : MonoBehaviour {
        public UISprite IconSprite;
        public UISprite BackgroundSprite;
        public UISprite FillSprite;
        public AudioSource Clip;
        public bool PlaySound;
        public float ScaleSize = -0.2f;
		
		private void Start() {
            UIEventListener.Get(gameObject).onPress += OnButtonPress;
        }
		
		private void OnButtonPress(GameObject go, bool state) {
			if (state) {
				// This adds to the current scale, so the default -0.2 turns a scale of 1 into 0.8.
				// Release sets exactly 1 whatever the scale was before.
				go.transform.localScale += new Vector3(ScaleSize, ScaleSize, ScaleSize);
                // Clip must be assigned whenever PlaySound is true.
                if (PlaySound) Clip.Play();
            } else
                go.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        
    }
}
