// The host's part of the game: builds in code what Unity's scene and prefabs hold, with every script in its place.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static void Build()
    {
        // Clearing first lets Build run again from an empty scene with time back at 0.
        Engine.Clear();
        Camera camera = Make("Main Camera", 0, 0).AddComponent<Camera>();
        // A half height of 180 over 360 pixels gives one world unit per pixel, so the 640-pixel
        // view spans x from -320 to 320 and y from -180 to 180.
        camera.orthographicSize = 180;
        camera.pixelWidth = 640;
        camera.pixelHeight = 360;

        // Two star strips sit 640 units apart, one view width, with the same scroll settings.
        foreach (float x in new[] { 0f, 640f })
        {
            Scrolling stars = Make("Stars", x, 0, sprite: "stars").AddComponent<Scrolling>();
            stars.resetPosX = -640;
            stars.startPosX = 640;
            stars.scrollSpeed = 10;
        }

        GameObject resources = Make("ResourceController", 0, 0, "ResourceController");
        resources.AddComponent<ResourceController>();
        foreach (string resource in new[] { "scrap", "crystal" })
        {
            // Each label is named after its resource and points at the shared controller object.
            ResourceDisplay display = Label(resource, "").AddComponent<ResourceDisplay>();
            display.resourceController = resources;
            display.resourceName = resource;
        }

        // The station sits at x = -300, near the left edge of the view.
        GameObject station = Make("Base", -300, 0);
        // The wave object is made before Base so Base can hold it; its WaveController is added
        // further down.
        GameObject waves = Make("WaveController", 0, 0);
        Base baseScript = station.AddComponent<Base>();
        baseScript.shieldsAnimator = Make("Shields", -300, 0, sprite: "shields").AddComponent<Animator>();
        baseScript.gameOverObject = Label("GameOver", "GAME OVER");
        // The game-over label starts hidden.
        baseScript.gameOverObject.SetActive(false);
        baseScript.waveControllerObject = waves;
        // Three buildings stand at y = -80, 0 and 80 in front of the station, each tagged Building
        // with a collider of radius 40.
        foreach (float y in new[] { -80f, 0f, 80f })
        {
            Make("Building", -280, y, "Building", 40, "building").AddComponent<Building>().baseController = station;
        }
        Label("Course", "").AddComponent<CourseIntegrity>().baseController = station;
        // An empty sprite name still adds a SpriteRenderer for the health bar to draw with.
        Healthbar healthbar = Make("Healthbar", -200, 160, sprite: "").AddComponent<Healthbar>();
        healthbar.baseController = station;
        // Eleven sprites are named "health 0" to "health 10".
        healthbar.spriteArray = Enumerable.Range(0, 11).Select(i => new Sprite { name = "health " + i }).ToArray();

        WaveController waveController = waves.AddComponent<WaveController>();
        // The controller starts with a wave counted as complete.
        waveController.isWaveComplete = true;
        waveController.startButton = Label("StartButton", "Start wave");
        waveController.waveIndicator = Label("Wave", "");
        // One inactive particle prefab is shared by both asteroid kinds.
        GameObject particles = Prefab(Make("BreakupParticles", 0, 0));
        particles.AddComponent<ParticleSystem>();
        // The small asteroid has radius 8, health 40, and yields 5 scrap and 1 crystal, with no
        // fragments.
        GameObject small = MakeAsteroid("SmallAsteroid", 8, 40, 5, 1, particles);
        // The large asteroid has radius 16, health 100, and yields 10 scrap and 2 crystal; its
        // fragments list holds the small prefab twice.
        GameObject large = MakeAsteroid("LargeAsteroid", 16, 100, 10, 2, particles, small, small);
        // The spawn weights are 1 for large and 2 for small.
        waveController.asteroidsSpawnWeights = new[] { new WaveController.AsteroidSpawn(large, 1), new WaveController.AsteroidSpawn(small, 2) };

        // This makes 10 columns (x from -200 to 250) by 5 rows (y from -100 to 100), so 50 Grid
        // cells. Each has radius 25, so neighbours 50 apart just meet. With no Rigidbody2D, cells
        // only register contacts with bodies, not with each other.
        for (int x = -200; x <= 250; x += 50)
        {
            for (int y = -100; y <= 100; y += 50)
            {
                Make("Grid", x, y, "Grid", 25);
            }
        }

        GameObject shell = MakeProjectile("Shell", "boom", "blast");
        ShotProjectile shellScript = shell.GetComponent<ShotProjectile>();
        shellScript.isExplosive = true;
        // Shell hits reach 40 units from the impact, and its explosion particles have a lifetime
        // of 0.5.
        shellScript.explosionRange = 40;
        shellScript.explosionParticles = Prefab(Make("Explosion", 0, 0));
        shellScript.explosionParticles.AddComponent<ParticleSystem>().startLifetime = 0.5f;
        // The order of towers must match the two price arrays by index.
        GameObject[] towers =
        {
            MakeTurret("Gun", "Fast, light shots.", 20, 2, 150, MakeProjectile("Bullet", "pew", "thud")),
            MakeTurret("Cannon", "Explosive shells that hit every asteroid near the impact.", 50, 0.5f, 200, shell),
            MakeManipulator("Pusher", "Pushes asteroids away.", false),
            MakeManipulator("Puller", "Pulls asteroids in.", true),
        };
        // By index, Gun costs 30 scrap and 5 crystal, Cannon 60 and 10, and Pusher and Puller 40
        // and 10 each.
        int[] scrapPrices = { 30, 60, 40, 40 };
        int[] crystalPrices = { 5, 10, 10, 10 };

        GameObject details = Make("ShopItemDetails", 0, 0);
        // The details panel starts hidden, and its child labels and sprite count as inactive while
        // it stays hidden.
        details.SetActive(false);
        foreach (string name in new[] { "Name", "Damage", "Range", "FireRate", "Accuracy", "Description", "PriceScrap", "PriceCrystal" })
        {
            Label(name, "", details.transform);
        }
        Make("Sprite", 200, -160, sprite: "", parent: details.transform);
        for (int i = 0; i < towers.Length; i++)
        {
            // Shop items sit at y = -160 with x at -250, -190, -130 and -70, each named "Shop"
            // plus the tower name (for example "ShopGun") with a collider of radius 20 so the
            // pointer can reach it.
            ShopTower item = Make("Shop" + towers[i].name, -250 + 60 * i, -160, "Untagged", 20, towers[i].name).AddComponent<ShopTower>();
            item.towerPrefab = towers[i];
            item.ShopItemDetails = details;
            item.scrapPrice = scrapPrices[i];
            item.crystalPrice = crystalPrices[i];
        }
    }

    static GameObject Make(string name, float x, float y, string tag = "Untagged", float radius = 0, string sprite = null, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        obj.tag = tag;
        obj.transform.position = new Vector3(x, y);
        obj.transform.parent = parent;
        if (radius > 0) obj.AddComponent<CircleCollider2D>().radius = radius;
        if (sprite != null) obj.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        return obj;
    }

    static GameObject Label(string name, string text, Transform parent = null)
    {
        // Labels sit at the origin; only their Text matters on screen.
        GameObject obj = Make(name, 0, 0, parent: parent);
        obj.AddComponent<Text>().text = text;
        return obj;
    }

    // An inactive object stands for a prefab asset.
    static GameObject Prefab(GameObject obj)
    {
        obj.SetActive(false);
        return obj;
    }

    static GameObject MakeAsteroid(string name, float radius, int health, int scrap, int crystal, GameObject particles, params GameObject[] fragments)
    {
        // The Asteroid tag, the collider and the Rigidbody2D let the frame loop move asteroids and
        // test them for contacts.
        GameObject obj = Prefab(Make(name, 0, 0, "Asteroid", radius, name));
        obj.AddComponent<Rigidbody2D>();
        Asteroid asteroid = obj.AddComponent<Asteroid>();
        asteroid.health = health;
        asteroid.scrapAmount = scrap;
        asteroid.crystalAmount = crystal;
        asteroid.breakupParticles = particles;
        asteroid.breakupAsteroids = fragments;
        return obj;
    }

    static GameObject MakeProjectile(string name, string fireSound, string hitSound)
    {
        // Projectiles have radius 3 and a body so that they move and collide; both sounds last 0.5
        // s.
        GameObject obj = Prefab(Make(name, 0, 0, "Untagged", 3, name));
        obj.AddComponent<Rigidbody2D>();
        ShotProjectile shot = obj.AddComponent<ShotProjectile>();
        shot.fireSound = new AudioClip { name = fireSound, length = 0.5f };
        shot.hitSound = new AudioClip { name = hitSound, length = 0.5f };
        return obj;
    }

    static GameObject MakeTurret(string name, string description, int damage, float fireRate, int range, GameObject projectile)
    {
        // Turrets and manipulators are tagged Tower with a collider of radius 15.
        GameObject obj = Prefab(Make(name, 0, 0, "Tower", 15, name));
        Turret turret = obj.AddComponent<Turret>();
        turret.type = name;
        turret.description = description;
        turret.damage = damage;
        turret.fireRate = fireRate;
        turret.range = range;
        turret.projectile = projectile;
        return obj;
    }

    static GameObject MakeManipulator(string name, string description, bool isPull)
    {
        GameObject obj = Prefab(Make(name, 0, 0, "Tower", 15, name));
        // Each manipulator carries a particle system; isPull alone separates Puller from Pusher.
        obj.AddComponent<ParticleSystem>();
        Manipulator manipulator = obj.AddComponent<Manipulator>();
        manipulator.type = name;
        manipulator.description = description;
        manipulator.isPull = isPull;
        return obj;
    }
}
