/*
 * Populates a box-shaped zone with creatures when the scene starts. Start launches a coroutine
 * that hides the zone's mesh and finds the object tagged Player. It then calls SpawnAnimals once
 * per species, waiting a frame between calls so the instantiation is spread over frames. Each
 * spawned creature gets this zone and the player set on its Animal component. It is then placed at
 * a random point inside the zone's x–z footprint, just under the terrain surface.
 */
using Assets.Scripts.Models;
using System.Collections;
using UnityEngine;

public class AnimalHabitatController : MonoBehaviour {
    /// <summary>
    /// Each species has three settings: a number of rolls, a percent chance per roll and a prefab.
    /// For example, Amount 10 with chance 30 spawns about 3 animals on average.
    /// </summary>
    public int BearAmount;
    public int BearAppearChance;
    public GameObject BearPrefab;

    public int DeerAmount;
    public int DeerAppearChance;
    public GameObject DeerPrefab;

    public int BoarAmount;
    public int BoarAppearChance;
    public GameObject BoarPrefab;

    public int WolfAmount;
    public int WolfAppearChance;
    public GameObject WolfPrefab;

    public int RabbitAmount;
    public int RabbitAppearChance;
    public GameObject RabbitPrefab;

    public int ChickenAmount;
    /// <summary>
    /// Paired with ChickenAmount and ChikenPrefab in Init.
    /// </summary>
    public int ChilenAppearChance;
    public GameObject ChikenPrefab;

    public int FoxAmount;
    public int FoxAppearChance;
    public GameObject FoxPrefab;

    public int CrocodileAmount;
    public int CrocodileAppearChance;
    public GameObject CrocodilePrefab;

    public int CrabAmount;
    public int CrabAppearChance;
    public GameObject CrabPrefab;

    public int Zombie1Amount;
    public int Zombie1AppearChance;
    public GameObject Zombie1Prefab;

    public int Zombie2Amount;
    public int Zombie2AppearChance;
    public GameObject Zombie2Prefab;

    /// <summary>
    /// Init sets this before the first SpawnAnimals call, because every spawned Animal receives it
    /// as its Player.
    /// </summary>
    private PlayerViewController _player;

    private void Start() {
        StartCoroutine(Init());
    }

    IEnumerator Init() {
        yield return new WaitForEndOfFrame();
        // Only the mesh is hidden; the transform still defines where animals spawn.
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        yield return new WaitForEndOfFrame();
        _player = GameObject.FindWithTag("Player").GetComponent<PlayerViewController>();
        yield return new WaitForEndOfFrame();
        SpawnAnimals(BearAmount, BearAppearChance, BearPrefab);
        yield return new WaitForEndOfFrame();
        SpawnAnimals(DeerAmount, DeerAppearChance, DeerPrefab);
        yield return new WaitForEndOfFrame();
        SpawnAnimals(BoarAmount, BoarAppearChance, BoarPrefab);
        yield return new WaitForEndOfFrame();
        SpawnAnimals(RabbitAmount, RabbitAppearChance, RabbitPrefab);
        yield return new WaitForEndOfFrame();
        SpawnAnimals(ChickenAmount, ChilenAppearChance, ChikenPrefab);
        yield return new WaitForEndOfFrame();
        SpawnAnimals(CrabAmount, CrabAppearChance, CrabPrefab);
        yield return new WaitForEndOfFrame();
        SpawnAnimals(Zombie1Amount, Zombie1AppearChance, Zombie1Prefab);
        yield return new WaitForEndOfFrame();
        SpawnAnimals(WolfAmount, WolfAppearChance, WolfPrefab);
        yield return new WaitForEndOfFrame();
        SpawnAnimals(Zombie2Amount, Zombie2AppearChance, Zombie2Prefab);
        yield return new WaitForEndOfFrame();
        SpawnAnimals(FoxAmount, FoxAppearChance, FoxPrefab);
        yield return new WaitForEndOfFrame();
        SpawnAnimals(CrocodileAmount, CrocodileAppearChance, CrocodilePrefab);
    }

    private void SpawnAnimals(int amount, int chance, GameObject prefab) {
        if (prefab == null) {
            return;
        }

        for (int i = 0; i < amount; i++) {
            // Random.Range(0, 100) on ints gives 0–99, so a chance of 30 passes 30 times in 100. A
            // chance of 0 never spawns, and 100 or more always spawns.
            if (Random.Range(0, 100) < chance) {
                GameObject animalObj = Instantiate(prefab);
                // Strips the clone suffix so the instance carries the prefab's name.
                animalObj.name = animalObj.name.Replace("(Clone)", string.Empty);
                // The prefab needs an Animal component, since both assignments read it through
                // GetComponent.
                animalObj.GetComponent<Animal>().Habitat = this;
                animalObj.GetComponent<Animal>().Player = _player;
                animalObj.transform.position = GetPointInside();
            }
        }
    }

    private Vector3 GetPointInside() {
        // The offsets span half the zone's scale each way, around its local position. For example,
        // a scale of 20 by 10 gives x within ±10 and z within ±5.
        Vector3 point = transform.localPosition + new Vector3(Random.Range(transform.localScale.x / 2, -transform.localScale.x / 2), 0f, Random.Range(transform.localScale.z / 2, -transform.localScale.z / 2));
        // Height comes from the active terrain at that x and z, so the zone's own y is ignored.
        point.y = Terrain.activeTerrain.SampleHeight(point);
        // Drops the point 0.1 below the sampled surface.
        point.y -= 0.1f;
        return point;
    }
}
