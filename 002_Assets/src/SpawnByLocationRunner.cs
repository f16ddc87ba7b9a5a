/*
 * Spawns one randomly chosen prefab at this object's position, chosen from the array that matches
 * the level's active location.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class SpawnByLocationRunner : MonoBehaviour
{
    public GameObject[] location_0;
    public GameObject[] location_1;
    public GameObject[] location_2;
    public GameObject[] location_3;

    private List<GameObject[]> _locations;

    public SpawnByLocationRunner()
    {
    }

    private void Awake()
    {
        // This fixed order maps active location index 0 to 3 onto location_0 through location_3.
        this._locations = new List<GameObject[]>();
        this._locations.Add(this.location_0);
        this._locations.Add(this.location_1);
        this._locations.Add(this.location_2);
        this._locations.Add(this.location_3);
    }

    private void Start()
    {
        var locationPrefabs = this._locations[ManagersRunner.GetLevel().activeLocation];
        // An empty array for the current location spawns nothing.
        if (locationPrefabs.Length > 0)
        {
            // The integer Random.Range excludes its upper bound, so with three prefabs the index
            // is 0, 1 or 2.
            var prefab = locationPrefabs[Random.Range(0, locationPrefabs.Length)];
            // тут костыль, нету проверки на наличие GameObject
            Instantiate(prefab, this.transform.position, this.transform.localRotation);
        }
    }
}
