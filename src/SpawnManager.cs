/*
 * Spawns rocks, oil, box pickups and roadside trees on repeating timers, each at a randomly chosen
 * x position. Each box spawn also raises GameController.boxesCount, which drives the win check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpawnManager : MonoBehaviour
{
    public List<GameObject> obstaclePrefab;
    public GameObject oilPrefab;
    public GameObject boxesPrefab;
    private SpriteRenderer boxesRender;
    public GameObject smallTree;

    public PlayerController playerController;
    public Transform background;

    public float spawnRateRocks = 2f, spawnRateOil = 10f, spawnRateBoxes = 10f, spawnRateTree = 0.1f;
    private float limitScene = 5.5f;

    private void Awake()
    {
        boxesRender = boxesPrefab.GetComponent<SpriteRenderer>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // InvokeRepeating calls each method by name after a first delay and then at a fixed
        // period. A renamed spawn method stops being called, and the rates are read only once
        // here.
        InvokeRepeating("SpawnRocks", 1, spawnRateRocks);
        InvokeRepeating("SpawnOil", 5, spawnRateOil);
        InvokeRepeating("SpawnBoxes", 10, spawnRateBoxes);
        InvokeRepeating("SpawnSmallTree", 1, spawnRateTree);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private Vector3 RandomPosition()
    {
        // Float Random.Range includes both ends, so x lies between -5.5 and 5.5 at height 8.
        return new Vector3(UnityEngine.Random.Range(-limitScene, limitScene), 8, 0);
    }

    private Vector3 RandomPositionBoxes()
    {
        float[] boxesXPos = { -limitScene, limitScene };
        // Integer Random.Range excludes the upper bound, so index is 0 or 1 and a box appears
        // exactly at the left or right edge.
        int index = UnityEngine.Random.Range(0, boxesXPos.Length);

        return new Vector3(boxesXPos[index], 18, 0);
    }

    private Vector3 RandomPositionTree()
    {
        int[] xPos = { -8, 8 };
        int index = UnityEngine.Random.Range(0, xPos.Length);

        return new Vector3(xPos[index], 8, 1);
    }

    void SpawnRocks()
    {
        int index = UnityEngine.Random.Range(0, obstaclePrefab.Count);
        Instantiate(obstaclePrefab[index], RandomPosition(), transform.rotation);
    }

    void SpawnOil()
    {
        Instantiate(oilPrefab, RandomPosition(), transform.rotation);
    }

    void SpawnBoxes()
    {
        Instantiate(boxesPrefab, RandomPositionBoxes(), transform.rotation);
        // The count rises when a box spawns, not when it is picked up.
        GameController.boxesCount += 1;
    }

    void SpawnSmallTree()
    {
        Instantiate(smallTree, RandomPositionTree(), transform.rotation);
    }
}
