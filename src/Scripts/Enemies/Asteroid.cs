/*
 * Gives an asteroid a random spin, health and a reward. Damage arrives through ApplyDamage. When
 * health reaches zero, the asteroid splits into its breakup prefabs, adds scrap and crystal to the
 * tagged resource controller and is destroyed. Hitting a Building-tagged object instead sends
 * course and health damage to it and destroys the asteroid with no reward or split. The asteroid
 * also removes itself once no camera can see it.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    [Tooltip("Prefabs the asteroid breaks up into.")]
    public GameObject[] breakupAsteroids;
    [Tooltip("Particle prefab to spawn on breakup.")]
    public GameObject breakupParticles;
    [Tooltip("Damage this deals to base health.")]
    public int healthDamage = 1;
    [Tooltip("Damage this deals to course.")]
    public int courseDamage = 1;
    [Tooltip("Health of the asteroid.")]
    public int health = 100;
    [Tooltip("How many scrap this asteroid is worth.")]
    public int scrapAmount = 10;
    [Tooltip("How many crystals this asteroid is worth.")]
    public int crystalAmount = 2;
    private Rigidbody2D body;
    private GameObject resourceController;
    private ResourceController resourceControllerScript;

    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        // Integer Random.Range gives whole spins from -180 to 179 degrees per second.
        body.angularVelocity = Random.Range(-180, 180);

        resourceController = GameObject.FindWithTag("ResourceController");
        resourceControllerScript = resourceController.GetComponent<ResourceController>();
    }

    void Update()
    {
        
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    public void ApplyDamage(int amount)
    {
        health -= amount;

        if (health <= 0)
        {
            BreakUp();

            resourceControllerScript.AddResource("scrap", scrapAmount);
            resourceControllerScript.AddResource("crystal", crystalAmount);

            Destroy(gameObject);
        }
    }

    public void BreakUp()
    {
        foreach (GameObject obj in breakupAsteroids)
        {
            // Each fragment spawns up to 20 units above or below the parent. It takes the parent's
            // velocity plus a random vertical part, so the pieces fan out while still moving the
            // way the parent was.
            Vector3 addPosition = new Vector3(0, Random.Range(-20, 20), 0);
            GameObject instantiated = Instantiate(obj, transform.position + addPosition, Quaternion.identity);
            Rigidbody2D child = instantiated.GetComponent<Rigidbody2D>();
            Vector2 childDirection = new Vector2(0, Random.Range(-20, 20));
            child.velocity = body.velocity + childDirection;
        }

        SpawnBreakupParticles();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Building")
        {
            col.gameObject.SendMessage("ApplyCourseDamage", courseDamage);
            col.gameObject.SendMessage("ApplyHealthDamage", healthDamage);
            SpawnBreakupParticles();
            Destroy(gameObject);
        }
    }

    private void SpawnBreakupParticles()
    {
        GameObject instantiated = Instantiate(breakupParticles, transform.position, Quaternion.identity);
        // The particle object is removed after one second, whatever its own lifetime is.
        Destroy(instantiated, 1f);
    }
}
