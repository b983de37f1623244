/*
 * Aims a particle burst from a point toward a target and sets particle lifetime so the particles
 * reach it. The object destroys itself once the system stops playing.
 */
using UnityEngine;

public class ElectorateWonParticles : MonoBehaviour {


    public ParticleSystem ps;

    private Vector3 t;

    public void PlaceParticles(Vector2 v, Vector3 target)
    {
        Vector3 newStartPos = transform.position;
        newStartPos.x = v.x;
        newStartPos.y = v.y;

        transform.position = newStartPos;

        float y = target.y - transform.position.y;
        float x = target.x - transform.position.x;

        transform.rotation = Quaternion.identity;
        // Atan2 gives the angle from the x axis, and subtracting 90 degrees turns the local y axis
        // toward the target, so a target straight above gives no rotation.
        transform.Rotate(0, 0, Mathf.Atan2(y, x) * 180 / Mathf.PI - 90);
         
        t = target;

        ParticleSystem.MainModule mod = ps.main;
        ParticleSystem.MinMaxCurve c = mod.startLifetime;

        // Lifetime is distance over average start speed: a distance of 6 with speeds from 2 to 4
        // gives 2 seconds. The curve is a struct, so it has to be written back below.
        c.constant = Vector2.Distance(v, new Vector2(t.x, t.y)) / ((ps.main.startSpeed.constantMin + ps.main.startSpeed.constantMax) / 2);

        mod.startLifetime = c; 
    }

    void Update()
    {
        if(!ps.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
