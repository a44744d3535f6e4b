/*
 * Runs a grenade blast: Explosion starts a coroutine that damages every AnimalColliderLink and
 * PlayerViewController collider within Radius with linear falloff. It then spawns the explosion
 * effect, plays the sound and hides the moving part, and 1.5 seconds later destroys the effect and
 * this object.
 */
using System.Collections;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class GrenadeController : MonoBehaviour
    {
        public Rigidbody RigidBody;
        public Transform MovableTransform;
        public AudioSource AudioSource;
        public GameObject GrenadeExplosionPrefab;

        public bool initGameManagerOnStart;

        public float Radius = 10f;
        public float Damage = 100f;

        GameManager _gameManager;

        void Start()
        {
            if(initGameManagerOnStart)
                _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        }

        /// <summary>
        /// A damage of -1 means the Damage field is used. The passed manager replaces any found in
        /// Start, and a null one is looked up by tag inside the coroutine.
        /// </summary>
        public void Explosion(float damage = -1, GameManager gameManager = null)
        {
            _gameManager = gameManager;

            StartCoroutine(ExplosionCor(damage));
        }

        IEnumerator ExplosionCor(float damage)
        {
            if(_gameManager == null)
                _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();

            if(damage == -1f)
                damage = Damage;

            Vector3 location = MovableTransform.position;

            Collider[] objectsInRange = Physics.OverlapSphere(location, Radius);

            foreach(Collider col in objectsInRange)
            {
                var enemy = col.GetComponent<AnimalColliderLink>();
                if(enemy != null)
                {
                    float proximity = (location - enemy.transform.position).magnitude;
                    // Falloff is linear: with Radius 10, a target 4 units away gets effect 0.6, so
                    // 100 damage becomes 60. At or beyond Radius the effect is 0.
                    float effect = Mathf.Clamp01(1f - (proximity / Radius));

                    if(enemy.IsHunter)
                        enemy.Hunter.Hit(damage * effect, null);
                    else
                        enemy.Animal.Hit(damage * effect, null);
                }

                var player = col.GetComponent<PlayerViewController>();
                if(player != null)
                {
                    float proximity = (location - col.transform.position).magnitude;
                    float effect = Mathf.Clamp01(1f - (proximity / Radius));

                    // The player's damage scales from a fixed 100, not from the damage argument.
                    player.MakeDamage(100f * effect);
                }
            }

            GameObject explosion = Instantiate(GrenadeExplosionPrefab);
            explosion.transform.position = MovableTransform.position;
            explosion.transform.rotation = Quaternion.identity;

            _gameManager.SoundManager.PlaySound(AudioSource.clip.name, AudioSource, 1f);

            MovableTransform.gameObject.SetActive(false);

            // The wait lets the explosion effect play before both it and the grenade are
            // destroyed.
            yield return new WaitForSeconds(1.5f);

            Destroy(explosion);
            Destroy(gameObject);
        }
    }
}
