/*
 * On every frame, picks the nearest asteroid in range, turns to face it and fires projectiles at a
 * fixed rate. If no asteroid is in range, the previous target is kept, so the turret can go on
 * aiming at it until it is destroyed. Aiming either points straight at the target or leads it by
 * its current velocity. Each shot gets a random angular spread and a spawn offset along the facing
 * direction, and its damage is passed by message.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    [Tooltip("Name of this turret type.")]
    public string type;
    [Tooltip("Description of this turret.")]
    [TextArea(5, 10)]
    public string description;
    [Tooltip("Damage of this turret.")]
    public int damage = 1;
    [Tooltip("Projectile speed in units per second.")]
    [Range(10, 500)]
    public float projectileSpeed = 150;
    [Tooltip("Shots per second.")]
    [Range(0.1f, 5)]
    public float fireRate = 1;
    [Tooltip("Angle of inaccuracy in degrees.")]
    [Range(0, 45)]
    public int spread = 10;
    [Tooltip("Range turret can target in units.")]
    [Range(0, 300)]
    public int range = 100;
    [Tooltip("The project prefab to instantiate.")]
    public GameObject projectile;
    public bool isAdvancedAiming = true;

    private float lastFireTime;
    private GameObject target;

    void Start()
    {
    }

    void Update()
    {
        UpdateTarget();
        ProcessAim();
        ProcessFire();
    }

    void ProcessAim()
    {
        if (!target)
        {
            // With no target, the turret turns to face along positive x.
            transform.right = new Vector3(1, 0, 0);
            return;
        }

        if (!isAdvancedAiming)
        {
            transform.right = (target.transform.position - transform.position);
            return;
        }

        ProcessAdvancedAim();
    }

    void ProcessAdvancedAim()
    {
        Rigidbody2D targetBody = target.GetComponent<Rigidbody2D>();
        float targetDistance = (transform.position - target.transform.position).magnitude;
        // Flight time is estimated from the current distance only, and the turret aims where the
        // target will be after that time. For example, distance 150 at speed 150 gives 1 second,
        // so a target moving at (-40, 0) is led by 40 units.
        float timeUntilHit = targetDistance / projectileSpeed;
        Vector3 intersectPoint = targetBody.transform.position + new Vector3(targetBody.velocity.x, targetBody.velocity.y, 0) * timeUntilHit;
        transform.right = (intersectPoint - transform.position);
    }

    void UpdateTarget()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, range);
        float targetDistance = Mathf.Infinity;
        GameObject newTarget = null;

        foreach (Collider2D collider in colliders)
        {
            if (collider.gameObject.tag == "Asteroid")
            {
                float objectDistance = (transform.position - collider.gameObject.transform.position).magnitude;

                if (objectDistance < targetDistance)
                {
                    targetDistance = objectDistance;
                    newTarget = collider.gameObject;
                }
            }
        }

        if (newTarget)
        {
            target = newTarget;
        }
    }

    void ProcessFire()
    {
        // Shots are spaced 1/fireRate seconds apart; for example, fireRate 2 fires at most every
        // 0.5 seconds.
        if (Time.time >= lastFireTime + (1 / fireRate) && target)
        {
            // Random.Range with int arguments excludes the upper bound, so spread 10 gives whole
            // angles from -10 to 9.
            Quaternion rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(-spread, spread)));
            Vector3 direction = transform.right.normalized * projectileSpeed;
            direction = rotation * direction;

            Vector3 offset = transform.right.normalized * 8f;
            GameObject instantiated = Instantiate(projectile, transform.position + offset, transform.rotation * rotation);
            Rigidbody2D projectileBody = instantiated.GetComponent<Rigidbody2D>();
            projectileBody.velocity = direction;
            instantiated.SendMessage("SetAttributes", damage);

            lastFireTime = Time.time;
        }
    }
}
