/*
 * Pushes or pulls every asteroid-tagged body within range on every frame. It adds a fixed force
 * along the line from this object to the asteroid, and reverses it when isPull is set. Start gives
 * the particle start speed the matching sign and sets the particle shape radius to the range, so
 * the emission area matches the affected area.
 */
using UnityEngine;

public class Manipulator : MonoBehaviour
{
    [Tooltip("Name of this manipulator type.")]
    public string type;
    [Tooltip("Description of this turret.")]
    [TextArea(5, 10)]
    public string description;
    [Tooltip("Range of the effect.")]
    public int range = 100;
    [Tooltip("Force of the effect.")]
    public int force = 100;
    [Tooltip("Damage per second of the effect.")]
    public int damage;
    [Tooltip("True for pull, false for push.")]
    public bool isPull;

    private int startSpeed = 10;
    private ParticleSystem particles;

    void Start()
    {
        particles = GetComponent<ParticleSystem>();

        if (isPull)
        {
            particles.startSpeed = -startSpeed;
        }
        else
        {
            particles.startSpeed = startSpeed;
        }

        var shape = particles.shape;
        shape.radius = range;
    }

    void Update()
    {
        HandleManipulation();
    }

    void HandleManipulation()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, range);

        foreach (Collider2D collider in colliders)
        {
            if (collider.gameObject.tag == "Asteroid")
            {
                Rigidbody2D asteroid = collider.gameObject.GetComponent<Rigidbody2D>();
                // Normalizing keeps the force the same at any distance, and negating it points it
                // back toward this object.
                Vector3 direction = (collider.gameObject.transform.position - transform.position).normalized;

                if (isPull)
                {
                    direction *= -1;
                }

                asteroid.AddForce(direction * force);
            }
        }
    }
}
