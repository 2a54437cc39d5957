/*
 * Advances a particle effect by real time while the game's time scale is near zero, so it keeps
 * animating when paused.
 */
using UnityEngine;

public class UnScaledParticle : MonoBehaviour
{
    public ParticleSystem pS;

    private void Start()
    {
        pS = GetComponent<ParticleSystem>();
    }

    private void Update()
    {
        if (Time.timeScale < 0.01f)
        {
            pS.Simulate(Time.unscaledDeltaTime, withChildren: true, restart: false);
        }
    }
}
