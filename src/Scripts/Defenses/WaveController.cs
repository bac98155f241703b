/*
 * Runs asteroid waves. Starting a wave queues currentWave times waveScaling weighted-random
 * asteroid prefabs, each paired with a random delay. Update spawns them one at a time as each
 * delay passes after the previous spawn. The wave completes once no delays remain and every
 * spawned asteroid is gone; the start button then reappears, the wave number rises and both delay
 * bounds shrink. The game-over flag, set elsewhere, hides the start button and stops both spawning
 * and completion checks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaveController : MonoBehaviour {
    [System.Serializable]
    public class AsteroidSpawn
    {
        public GameObject gameObject;
        public int spawnWeight;

        public AsteroidSpawn(GameObject gameObject, int spawnWeight)
        {
            this.gameObject = gameObject;
            this.spawnWeight = spawnWeight;
        }
    }

    [Tooltip("Is the current wave complete?")]
    public bool isWaveComplete;
    [Tooltip("Is the game over?")]
    public bool isGameOver;
    [Tooltip("The current wave.")]
    public int currentWave = 1;
    [Tooltip("How many asteroids to add per wave.")]
    public int waveScaling = 10;
    [Tooltip("The start button to enable at wave end.")]
    public GameObject startButton;
    [Tooltip("The text object to update with current wave.")]
    public GameObject waveIndicator;
    [Tooltip("Min asteroid spawn delay. Reduced by .1 every wave.")]
    public float asteroidSpawnDelayMin = 2;
    [Tooltip("Max asteroid spawn delay. Reduced by .1 every wave.")]
    public float asteroidSpawnDelayMax = 2;
    [Header("Asteroid Settings")]
    [Tooltip("Asteroid prefabs and spawn weight.")]
    public AsteroidSpawn[] asteroidsSpawnWeights;
    public int asteroidStartSpeed = 40;
    public int asteroidStartSpeedRange = 10;
    public int asteroidSpawnSpreadY = 120;

    private float lastAsteroidSpawnTime;
    private List<GameObject> asteroidsRemaining = new List<GameObject>();
    private List<GameObject> currentAsteroids = new List<GameObject>();
    private List<float> asteroidSpawnTimings = new List<float>();
    private Vector3 lastAsteroidSpawnPosition = new Vector3(0, 0, 0);

    void Start()
    {
        waveIndicator.GetComponent<Text>().text = currentWave.ToString();
    }

	void Update()
    {
        if (isGameOver)
        {
            startButton.SetActive(false);
            return;
        }

        ProcessAsteroidSpawns();
        CheckForWaveComplete();
    }

    void StartNextWave()
    {
        isWaveComplete = false;
        CalculateAsteroids();
    }

    void DecrementAsteroidTimings()
    {
        // Each completed wave lowers each bound by 0.1 while it is above 0.1; for example, 2
        // becomes 1.9 after the first wave.
        if (asteroidSpawnDelayMin > 0.1f) asteroidSpawnDelayMin -= 0.1f;
        if (asteroidSpawnDelayMax > 0.1f) asteroidSpawnDelayMax -= 0.1f;
    }

    void CheckForWaveComplete()
    {
        if (isWaveComplete) return;
        // Completion is checked only after the last queued delay has been used.
        if (asteroidSpawnTimings.Count > 0) return;
        
        List<GameObject> newAsteroids = new List<GameObject>();

        // In Unity, destroyed asteroids compare equal to null, so rebuilding the list drops them,
        // and the wave ends when none remain.
        foreach (GameObject asteroid in currentAsteroids)
        {
            if (!asteroid) continue;
            newAsteroids.Add(asteroid);
        }

        currentAsteroids = newAsteroids;
        if (currentAsteroids.Count <= 0)
        {
            isWaveComplete = true;
            startButton.SetActive(true);
            currentWave += 1;
            waveIndicator.GetComponent<Text>().text = currentWave.ToString();
            DecrementAsteroidTimings();
        }
    }

    void CalculateAsteroids()
    {
        int spawnWeightTotal = 0;

        foreach (AsteroidSpawn spawn in asteroidsSpawnWeights)
        {
            spawnWeightTotal += spawn.spawnWeight;
        }

        // The asteroid count grows linearly; for example, wave 3 with waveScaling 10 queues 30
        // asteroids.
        int asteroidCount = currentWave * waveScaling;

        while (asteroidCount-- > 0)
        {
            GameObject randomAsteroid = RollSpawn(spawnWeightTotal);
            asteroidsRemaining.Add(randomAsteroid);
            asteroidSpawnTimings.Add(Random.Range(asteroidSpawnDelayMin, asteroidSpawnDelayMax));
        }
    }

    void ProcessAsteroidSpawns()
    {
        // Each delay counts from the previous spawn. Before the first spawn that time is zero, so
        // a first delay that has already passed spawns at once.
        if (asteroidSpawnTimings.Count > 0 && Time.time > lastAsteroidSpawnTime + asteroidSpawnTimings[0])
        {
            asteroidSpawnTimings.RemoveAt(0);
            SpawnNextAsteroid();
        }
    }

    void SpawnNextAsteroid()
    {
        if (asteroidsRemaining.Count <= 0) return;

        Vector3 position = GetSpawnPosition();
        GameObject instantiated = Instantiate(asteroidsRemaining[0], position, Quaternion.identity);
        asteroidsRemaining.RemoveAt(0);
        currentAsteroids.Add(instantiated);
        lastAsteroidSpawnTime = Time.time;
        lastAsteroidSpawnPosition = position;

        Rigidbody2D body = instantiated.GetComponent<Rigidbody2D>();
        // Integer Random.Range excludes the upper bound, so 40 and 10 give whole speeds from 30 to
        // 49, and the asteroid then moves toward negative x.
        float speed = Random.Range(asteroidStartSpeed - asteroidStartSpeedRange, asteroidStartSpeed + asteroidStartSpeedRange);
        body.velocity = new Vector3(-1, 0, 0) * speed;
    }

    GameObject RollSpawn(int spawnWeightTotal)
    {
        // Picks a number in [0, total) and walks through the cumulative weights. For example,
        // weights 3 and 1 send ballots 0 to 2 to the first prefab and 3 to the second. Null is
        // returned only when no weight covers the ballot, as when the total is zero.
        int ballot = Random.Range(0, spawnWeightTotal);
        int currentStep = 0;

        foreach (AsteroidSpawn spawn in asteroidsSpawnWeights)
        {
            if (currentStep + spawn.spawnWeight > ballot)
            {
                return spawn.gameObject;
            }
            else
            {
                currentStep += spawn.spawnWeight;
            }
        }

        return null;
    }

    Vector3 GetSpawnPosition()
    {
        Vector3 position = new Vector3(400, Random.Range(-asteroidSpawnSpreadY, asteroidSpawnSpreadY));
        // Draws new heights until one is at least 30 units from the previous spawn's height, which
        // keeps consecutive asteroids apart.
        while (Mathf.Abs(position.y - lastAsteroidSpawnPosition.y) < 30)
        {
            position = new Vector3(400, Random.Range(-asteroidSpawnSpreadY, asteroidSpawnSpreadY));
        }
        return position;
    }
}
