/*
 * Tracks a single timed cooldown: Start stamps Time.time, and readiness and time left are both
 * measured from that stamp.
 */
using UnityEngine;

[System.Serializable]
public class Cooldown {
    [SerializeField]
    private float cooldownTime;

    [HideInInspector]
    [SerializeField]
    private float timeStart;

    public Cooldown(float _cooldownTime)
    {
        cooldownTime = _cooldownTime;
    }

    public void Start()
    {
        timeStart = Time.time;
    }

    public float GetCooldownTime()
    {
        return cooldownTime;
    }

    public bool IsOffCooldown()
    {
        return timeStart + cooldownTime < Time.time;
    }

    public float GetTimeLeft()
    {
        if (!IsOffCooldown())
        {
            return (timeStart + cooldownTime) - Time.time;
        }

        return 0;
    }

    public void SetTimeLeft(float timeLeft)
    {
        // Works the stamp out backwards: SetTimeLeft(0) puts expiry at now, and the cooldown reads
        // as ready once time advances, because IsOffCooldown needs expiry strictly before
        // Time.time.
        this.timeStart = Time.time - cooldownTime + timeLeft;
    }

}
