/*
 * Tracks two loss counters, base integrity and course integrity, and ends the game when either
 * reaches zero. The damage methods subtract only while a counter is still positive. Update then
 * checks both counters every frame, shows the game-over object and sets the wave controller's
 * game-over flag.
 */
using UnityEngine;

public class Base : MonoBehaviour
{
    [Tooltip("Base health.")]
    [Range(0, 10)]
    public int baseIntegrity = 10;
    [Tooltip("Course integrity.")]
    [Range(0, 100)]
    public float courseIntegrity = 100;
    [Tooltip("The shields animator.")]
    public Animator shieldsAnimator;
    public GameObject gameOverObject;
    public GameObject waveControllerObject;

    private WaveController waveControllerScript;

    void Start()
    {
        waveControllerScript = waveControllerObject.GetComponent<WaveController>();
    }

    void Update()
    {
        if (courseIntegrity <= 0)
        {
            gameOverObject.gameObject.SetActive(true);
            waveControllerScript.isGameOver = true;
        }

        if (baseIntegrity <= 0)
        {
            shieldsAnimator.gameObject.SetActive(false);
            gameOverObject.gameObject.SetActive(true);
            waveControllerScript.isGameOver = true;
        }
    }

    public void ApplyCourseDamage(int amount)
    {
        if (courseIntegrity > 0)
        {
            courseIntegrity -= amount;
        }
    }

    public void ApplyHealthDamage(int amount)
    {
        if (baseIntegrity > 0)
        {
            // Each state restarts at normalized time zero, so every accepted hit replays the
            // shield effect from the start.
            shieldsAnimator.Play("FadeOut", -1, 0f);
            shieldsAnimator.Play("Shields", -1, 0f);
            baseIntegrity -= amount;
        }
    }
}
