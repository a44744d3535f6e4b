/*
 * A trap that explodes only once, through one of three paths. A collider tagged Zombie entering
 * the trigger starts ExploseAnimal, while Explose and ExploseHunter are called from outside for
 * the player and a hunter. Each path plays the fuse sound, spawns the explosion prefab after 0.2
 * seconds and applies damage 0.5 seconds later. One second after that it destroys the explosion
 * and this trap. _isExplosed is set when a path starts, so later triggers and calls are ignored.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Enemies;
using System.Collections;
using UnityEngine;

public class TripwireController : MonoBehaviour {
    /// <summary>
    /// Dealt to the player through Explose; OtherDamage goes to zombies and hunters.
    /// </summary>
    public float PlayerDamage;

    public float OtherDamage;

    public GameObject GrenadeExplosionPrefab;

    public Transform ExplosePosition;

    public AudioSource Audio;

    /// <summary>
    /// Shared by all three paths.
    /// </summary>
    private bool _isExplosed;

    private void OnTriggerEnter(Collider other) {
        if (_isExplosed) {
            return;
        }

        // Only colliders tagged Zombie that carry an AnimalColliderLink with an Animal set it off.
        if (other.gameObject.tag == "Zombie") {
            var aLink = other.gameObject.GetComponent<AnimalColliderLink>();
            if (aLink == null || aLink.Animal == null) {
                return;
            }

            var gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
            StartCoroutine(ExploseAnimal(gameManager, aLink.Animal));
        }
    }

    IEnumerator ExploseAnimal(GameManager gameManager, Animal animal) {
        // Here the flag is checked and set inside the coroutine, whose opening steps run during
        // StartCoroutine.
        if (_isExplosed) {
            yield break;
        }

        _isExplosed = true;

        gameManager.SoundManager.PlaySound("start_grenade", Audio);

        yield return new WaitForSeconds(0.2f);

        GameObject explosion = Instantiate(GrenadeExplosionPrefab);
        explosion.transform.position = ExplosePosition.position;
        explosion.transform.rotation = Quaternion.identity;

        gameManager.SoundManager.PlaySound("grenade_explosion", Audio);

        yield return new WaitForSeconds(0.5f);

        // Only the creature that tripped the wire takes damage on this path.
        animal.Hit(OtherDamage);

        yield return new WaitForSeconds(1f);

        Destroy(explosion);
        // Destroying the trap also ends its coroutines, so it comes last.
        Destroy(gameObject);
    }

    public void Explose(GameManager gameManager) {
        if (_isExplosed) {
            return;
        }

        _isExplosed = true;

        StartCoroutine(ExploseCor(gameManager));
    }

    IEnumerator ExploseCor(GameManager gameManager) {
        gameManager.SoundManager.PlaySound("start_grenade", Audio);

        yield return new WaitForSeconds(0.2f);

        GameObject explosion = Instantiate(GrenadeExplosionPrefab);
        explosion.transform.position = ExplosePosition.position;
        explosion.transform.rotation = Quaternion.identity;

        gameManager.SoundManager.PlaySound("grenade_explosion", Audio);

        yield return new WaitForSeconds(0.5f);

        // Damages the player held by gameManager, whatever its distance from the trap.
        gameManager.Player.MakeDamage(PlayerDamage);

        yield return new WaitForSeconds(1f);

        Destroy(explosion);
        Destroy(gameObject);
    }

    public void ExploseHunter(GameManager gameManager, Hunter hunter) {
        if (_isExplosed) {
            return;
        }

        _isExplosed = true;

        StartCoroutine(ExploseHunterCor(gameManager, hunter));
    }

    IEnumerator ExploseHunterCor(GameManager gameManager, Hunter hunter) {
        gameManager.SoundManager.PlaySound("start_grenade", Audio);

        yield return new WaitForSeconds(0.2f);

        GameObject explosion = Instantiate(GrenadeExplosionPrefab);
        explosion.transform.position = ExplosePosition.position;
        explosion.transform.rotation = Quaternion.identity;

        gameManager.SoundManager.PlaySound("grenade_explosion", Audio);

        yield return new WaitForSeconds(0.5f);

        // Only the hunter passed in is damaged, with the same OtherDamage used for zombies.
        hunter.Hit(OtherDamage);

        yield return new WaitForSeconds(1f);

        Destroy(explosion);
        Destroy(gameObject);
    }
}
