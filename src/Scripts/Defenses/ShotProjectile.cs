/*
 * Handles a fired projectile. It plays its fire sound on start and receives its damage through
 * SetAttributes. When it hits an asteroid it damages either that asteroid alone or, if explosive,
 * every asteroid within explosionRange, and then destroys itself. It is also destroyed once no
 * camera can see it.
 */
using UnityEngine;

public class ShotProjectile : MonoBehaviour
{
    public bool isExplosive;
    public GameObject explosionParticles;
    public AudioClip fireSound;
    public AudioClip hitSound;
    public float explosionRange = 10;

    private Rigidbody2D body;
    private int damage;

    void Start()
    {
        body = GetComponent<Rigidbody2D>();

        PlayAudioClip(fireSound);
    }

    void Update()
    {
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    public void SetAttributes(int damage)
    {
        this.damage = damage;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Collisions with anything not tagged Asteroid are ignored, and the projectile survives
        // them.
        if (col.gameObject.tag != "Asteroid") return;

        PlayAudioClip(hitSound);

        if (!isExplosive)
        {
            col.gameObject.SendMessage("ApplyDamage", damage);
        }
        else
        {
            PlayExplosionEffects();
            Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, explosionRange);

            foreach (Collider2D collider in colliders)
            {
                if (collider.gameObject.tag == "Asteroid")
                {
                    collider.gameObject.SendMessage("ApplyDamage", damage);
                }
            }
        }

        Destroy(gameObject);
    }

    private void PlayAudioClip(AudioClip audio)
    {
        if (audio == null) return;

        // The sound plays from a separate object so it outlives the projectile, which is destroyed
        // right after a hit. That object is removed once the clip's length has passed.
        GameObject audioContainer = new GameObject("AsteroidAudio");
        audioContainer.transform.position = transform.position;
        AudioSource source = audioContainer.AddComponent<AudioSource>();
        source.clip = audio;
        source.Play();
        Destroy(audioContainer, audio.length);
    }

    private void PlayExplosionEffects()
    {
        if (explosionParticles == null) return;

        GameObject instantiated = Instantiate(explosionParticles, transform.position, Quaternion.identity);
        ParticleSystem particles = instantiated.GetComponent<ParticleSystem>();
        var shape = particles.shape;
        shape.radius = explosionRange;
        Destroy(instantiated, particles.startLifetime);
    }
}
