/*
 * Builds a fresh game scene before each test, drives it through text commands such as move, press,
 * release and wait, and then checks what it shows: the contents of named Text objects, component
 * fields, and the sounds it played. Each test starts from the constructor's state, with the wave
 * controller found and its first two spawn-weight entries used as the large and small asteroid
 * prefabs. Objects spawned straight from prefabs let a test place asteroids, towers and shots at
 * exact points and speeds. Because the scene is static, tests must not run in parallel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene is shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly WaveController waves;
    readonly GameObject large;
    readonly GameObject small;

    public GameTests()
    {
        // Resets the scene for this test, then advances it by 0.02 seconds before the lookups
        // below.
        Scene.Build();
        Play("wait 0.02");
        waves = Find<WaveController>();
        // The first two spawn-weight entries are the prefabs the tests spawn as large and small
        // asteroids.
        large = waves.asteroidsSpawnWeights[0].gameObject;
        small = waves.asteroidsSpawnWeights[1].gameObject;
    }

    /// <summary>
    /// Returns null when no object of that type exists.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectsOfType<T>().FirstOrDefault();

    static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            // A command the program does not accept fails the test at once, and the commands after
            // it are not run.
            Assert.True(Program.Command(command));
        }
    }

    // The text shown under that name, or null when it is hidden.
    static string Shown(string name) => Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.gameObject.name == name)?.text;

    /// <summary>
    /// Throws when no shop item sells a prefab of that name.
    /// </summary>
    static GameObject Tower(string name) => Object.FindObjectsOfType<ShopTower>().First(s => s.towerPrefab.name == name).towerPrefab;

    static GameObject Spawn(GameObject prefab, float x, float y, float velocityX = 0, float velocityY = 0)
    {
        GameObject obj = Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);
        // The velocity arguments only take effect on prefabs that have a Rigidbody2D.
        if (obj.GetComponent<Rigidbody2D>()) obj.GetComponent<Rigidbody2D>().velocity = new Vector2(velocityX, velocityY);
        return obj;
    }

    /// <summary>
    /// Counts every play of that sound, so two shots give 2.
    /// </summary>
    static int Heard(string sound) => AudioSource.heard.Count(s => s == sound);

    [Fact]
    public void WaveSpawnsAsteroidsOffTheRightAndEndsWhenTheyAreGone()
    {
        waves.waveScaling = 2;
        // With a wave scaling of 2, the test expects the first asteroid after 2.1 seconds and
        // exactly one more within the next 4 seconds.
        Play("start", "wait 2.1");
        Asteroid first = Find<Asteroid>();
        // The asteroid appears just left of x 400 and moves left.
        Assert.InRange(first.transform.position.x, 390, 400);
        Assert.True(first.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.Null(Shown("StartButton"));

        // The wave goes on while an asteroid is still to come, even with none left on screen.
        Object.Destroy(first.gameObject);
        Play("wait 0.1");
        Assert.Null(Shown("StartButton"));

        Play("wait 4");
        Asteroid[] spawned = Object.FindObjectsOfType<Asteroid>();
        Assert.Single(spawned);
        Assert.Equal("1", Shown("Wave"));
        foreach (Asteroid asteroid in spawned)
        {
            Object.Destroy(asteroid.gameObject);
        }
        // Only once no asteroid remains and none is still to come does the wave end: the start
        // button returns, the counter reads 2, and the minimum spawn delay is 1.9.
        Play("wait 0.1");
        Assert.Equal("Start wave", Shown("StartButton"));
        Assert.Equal("2", Shown("Wave"));
        Assert.Equal(1.9f, waves.asteroidSpawnDelayMin, 3);
    }

    [Fact]
    public void PointerOverAShopItemShowsItsTowerAndLeavingHidesIt()
    {
        // The coordinates are pointer positions, and -130 -160 lies over the Pusher item, which
        // shows "-" for its fire rate and accuracy.
        Play("move -130 -160");
        Assert.Equal("Pusher", Shown("Name"));
        Assert.Equal("100", Shown("Range"));
        Assert.Equal("-", Shown("FireRate"));
        Assert.Equal("-", Shown("Accuracy"));
        Assert.Equal("40", Shown("PriceScrap"));

        Play("move -250 -160");
        Assert.Equal("Gun", Shown("Name"));
        Assert.Equal("90", Shown("Accuracy"));
        Assert.Equal("Gun", Find<ShopTower>().ShopItemDetails.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite.name);

        // At 0 0 the pointer is over no item, so the detail texts are hidden.
        Play("move 0 0");
        Assert.Null(Shown("Name"));
    }

    [Fact]
    public void DraggingAShopItemOntoAFreeCellBuysItsTower()
    {
        // Releasing at 110 10 places the Gun at 100 0, and it costs 30 scrap and 5 crystal (100 to
        // 70, 20 to 15); the shop item goes back to -250.
        Play("press -250 -160", "move 0 0", "release 110 10", "wait 0.02");
        Turret bought = Find<Turret>();
        Assert.Equal(100, bought.transform.position.x);
        Assert.Equal(0, bought.transform.position.y);
        Assert.Equal("70", Shown("scrap"));
        Assert.Equal("15", Shown("crystal"));
        Assert.Equal(-250, Find<ShopTower>().transform.position.x);
    }

    [Fact]
    public void PurchaseIsRefusedOffTheGridOnAnOccupiedCellAndWithoutResources()
    {
        // 0 -150 is off the grid, so nothing is bought.
        Play("press -250 -160", "release 0 -150");
        Assert.Empty(Object.FindObjectsOfType<Turret>());

        // The second Gun on the same cell is refused, and scrap stays at 70 because only the first
        // was paid for.
        Play("press -250 -160", "release 100 0", "press -250 -160", "release 100 0");
        Assert.Single(Object.FindObjectsOfType<Turret>());
        Assert.Equal("70", Shown("scrap"));

        // 20 scrap is below the Gun's 30, so even a free cell refuses it and neither resource
        // changes.
        Find<ResourceController>().scrap = 20;
        Play("press -250 -160", "release 150 0");
        Assert.Single(Object.FindObjectsOfType<Turret>());
        Assert.Equal("20", Shown("scrap"));
        Assert.Equal("15", Shown("crystal"));
    }

    [Fact]
    public void TurretLeadsTheNearestAsteroidAndFiresItsDamageAtItsRate()
    {
        GameObject gun = Spawn(Tower("Gun"), 0, 0);
        gun.GetComponent<Turret>().spread = 0;
        // The nearer asteroid is 60 away and moving up at 30, while the other sits 100 away on the
        // far side.
        Asteroid nearest = Spawn(small, 60, 0, 0, 30).GetComponent<Asteroid>();
        Spawn(small, -100, 0);
        Play("wait 0.02");
        // A right.y between 0.15 and 0.25 means the gun aims above the asteroid's current
        // position, where it will be.
        Assert.InRange(gun.transform.right.y, 0.15f, 0.25f);
        Assert.True(gun.transform.right.x > 0);

        // Over about 1.1 seconds the gun fires twice and the nearer asteroid is left at 20 health.
        Play("wait 1.1");
        Assert.Equal(2, Heard("pew"));
        Assert.Equal(20, nearest.health);
    }

    [Fact]
    public void TurretWithNothingInRangeHoldsFire()
    {
        GameObject gun = Spawn(Tower("Gun"), 0, 0);
        Spawn(small, 200, 0);
        Play("wait 1");
        Assert.Equal(0, Heard("pew"));
        // An asteroid at 200 is out of range, so the gun keeps facing +x.
        Assert.Equal(1, gun.transform.right.x);
    }

    [Fact]
    public void ExplosiveShotDamagesOnlyAsteroidsInItsRangeAndShotsOffScreenAreRemoved()
    {
        GameObject shell = Spawn(Tower("Cannon").GetComponent<Turret>().projectile, 0, 0, 100);
        // Gives the shell 50 damage, and the asteroids 35 away take it but those 100 away do not,
        // matching the blast's particle radius of 40.
        shell.SendMessage("SetAttributes", 50);
        Asteroid hit = Spawn(large, 30, 0).GetComponent<Asteroid>();
        Asteroid near = Spawn(large, 30, 35).GetComponent<Asteroid>();
        Asteroid far = Spawn(large, 30, 100).GetComponent<Asteroid>();
        // A bullet at 310 moving right leaves the screen within 0.2 seconds and must be gone.
        GameObject bullet = Spawn(Tower("Gun").GetComponent<Turret>().projectile, 310, 0, 200);
        Play("wait 0.2");

        Assert.Equal(new[] { 50, 50, 100 }, new[] { hit.health, near.health, far.health });
        Assert.False(shell);
        Assert.Equal(40, Find<ParticleSystem>().shape.radius);
        Assert.Equal(1, Heard("boom"));
        Assert.Equal(1, Heard("blast"));
        Assert.False(bullet);
    }

    [Fact]
    public void AsteroidBreaksUpForItsScrapAndCrystalAndIsRemovedOffScreen()
    {
        GameObject asteroid = Spawn(large, 100, 0, -40);
        GameObject leaving = Spawn(small, 310, 0, 40);
        Play("wait 0.02");
        // 100 damage breaks the large asteroid into two fragments that keep its -40 speed, adding
        // 10 scrap and 2 crystal to the starting 100 and 20.
        asteroid.SendMessage("ApplyDamage", 100);
        Play("wait 0.5");

        Assert.False(asteroid);
        Asteroid[] fragments = Object.FindObjectsOfType<Asteroid>();
        Assert.Equal(2, fragments.Length);
        Assert.All(fragments, f => Assert.Equal(-40, f.GetComponent<Rigidbody2D>().velocity.x));
        Assert.Equal("110", Shown("scrap"));
        Assert.Equal("22", Shown("crystal"));
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>());
        Assert.False(leaving);
    }

    [Fact]
    public void ManipulatorsPushAndPullAsteroidsInRange()
    {
        GameObject pusher = Spawn(Tower("Pusher"), 0, 0);
        // The towers are 300 apart, so each acts on only its own asteroid, 50 to its right.
        GameObject puller = Spawn(Tower("Puller"), 0, -300);
        Rigidbody2D pushed = Spawn(small, 50, 0).GetComponent<Rigidbody2D>();
        Rigidbody2D pulled = Spawn(small, 50, -300).GetComponent<Rigidbody2D>();
        Play("wait 0.5");

        Assert.True(pushed.velocity.x > 40);
        Assert.True(pulled.velocity.x < -40);
        // The pusher's particle radius of 100 matches the range its shop item shows.
        Assert.Equal(100, pusher.GetComponent<ParticleSystem>().shape.radius);
        Assert.True(pusher.GetComponent<ParticleSystem>().startSpeed > 0);
        Assert.True(puller.GetComponent<ParticleSystem>().startSpeed < 0);
    }

    [Fact]
    public void AsteroidHittingABuildingCostsCourseAndBaseIntegrity()
    {
        // Moving left at 100 from -200, the asteroid reaches the building within 0.5 seconds,
        // costing 1% course and one health step.
        GameObject asteroid = Spawn(small, -200, 0, -100);
        Play("wait 0.5");

        Assert.False(asteroid);
        Assert.Equal("99.0%", Shown("Course"));
        Assert.Equal("health 9", Find<Healthbar>().GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Shields", Find<Animator>().state);
    }

    [Fact]
    public void BaseFallingEndsTheGame()
    {
        Find<Building>().ApplyHealthDamage(10);
        Play("wait 0.1");
        Assert.Equal("GAME OVER", Shown("GameOver"));
        Assert.Null(Shown("StartButton"));
        Assert.Null(Find<Animator>());

        // After game over, starting a wave spawns no asteroids.
        waves.gameObject.SendMessage("StartNextWave");
        Play("wait 3");
        Assert.Null(Find<Asteroid>());
    }

    [Fact]
    public void CourseIntegrityReachingZeroEndsTheGame()
    {
        Find<Building>().ApplyCourseDamage(100);
        Play("wait 0.1");
        Assert.Equal("0.0%", Shown("Course"));
        Assert.Equal("GAME OVER", Shown("GameOver"));
        Assert.True(waves.isGameOver);
    }

    [Fact]
    public void StarsScrollLeftAndJumpBackAtTheirResetPoint()
    {
        Scrolling stars = Find<Scrolling>();
        float start = stars.transform.position.x;
        Play("wait 1");
        // Stars drift left at 10 units per second.
        Assert.Equal(start - 10, stars.transform.position.x, 1);

        // At -639 the stars are at their reset point and jump back near 640.
        stars.transform.position = new Vector3(-639, 0);
        Play("wait 0.2");
        Assert.InRange(stars.transform.position.x, 630, 640);
    }

    [Fact]
    public void UnknownResourceReadsZeroAndChangesNothing()
    {
        ResourceController resources = Find<ResourceController>();
        // An unknown resource name reads 0, and scrap and crystal keep their starting 100 and 20.
        resources.AddResource("gold", 5);
        resources.SubtractResource("gold", 5);
        Assert.Equal(0, resources.GetResource("gold"));
        Assert.Equal(100, resources.scrap);
        Assert.Equal(20, resources.crystal);
    }
}
