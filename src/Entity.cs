using UnityEngine;
using UnityEngine.Events;
using System;

/// <summary>
/// Base for anything with health. Health below zero kills immediately on damage or heal, and health
/// at exactly zero is caught on the next Update.
/// </summary>
public abstract class Entity : MonoBehaviour
{
    [Serializable]
    public struct EntityEvents
    {
        public UnityEvent onHealEvent;      // Event for when this entity is being healed
        public UnityEvent onDamageEvent;    // Event for when this entity is being damaged
        public UnityEvent onDeathEvent;     // Event for when this entity dies
    }

    [SerializeField]
    private bool Paused;
    public float curHealth, maxHealth;
    public GameObject particlePrefab;
    [Message("Please do not change serialized fields directly with these events.")]
    public EntityEvents events;

    /// <summary>
    /// The zero check runs before the cap, so an entity at zero health still dies even when
    /// maxHealth is also zero.
    /// </summary>
    public virtual void Update()
    {
        if(curHealth <= 0)
        {
            Kill();
        }

        if(curHealth > maxHealth)
        {
            curHealth = maxHealth;
        }
    }

    /// <summary>
    /// Each subscription here must be matched in OnDestroy, otherwise the static events keep
    /// references to destroyed entities.
    /// </summary>
    public virtual void Awake()
    {
        Event_Manager.pause_ActivateFunctions += StartPause;
        Event_Manager.pause_DeactivateFunctions += UnPaused;
    }

    void StartPause()
    {
        Paused = true;
    }

    void UnPaused()
    {
        Paused = false;
    }

    public virtual void OnDestroy()
    {
        Event_Manager.pause_ActivateFunctions -= StartPause;
        Event_Manager.pause_DeactivateFunctions -= UnPaused;

    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void Kill()
    {
        events.onDeathEvent.Invoke();
        if (particlePrefab != null)
        {
            GameObject blood = Instantiate(particlePrefab, transform.position, Quaternion.identity);
            Destroy(blood, 5f);
        }
        // Deactivating first stops this object's further Update calls in the current frame;
        // transform.position can still be read afterwards for the shockwave.
        gameObject.SetActive(false);
        Destroy(gameObject);

        WaveExploPostProcessing wave = WaveExploPostProcessing.Get();
        if (wave)
        {
            wave.Explode(transform.position);
        }
    }

    /// <summary>
    /// This float overload only subtracts health: it raises no damage event and does no cap or kill
    /// check, so death is left to the next Update.
    /// </summary>
    public void Damage(float damage)
    {
        curHealth -= damage;

    }

    public void Heal(float health)
    {
        curHealth += health;
        events.onHealEvent.Invoke();

        //Check for cap
        if (curHealth > maxHealth)
        {
            curHealth = maxHealth;
        }

        //Instant kill mechanic
        if (curHealth < 0)
        {
            Kill();
        }

    }

    /// <summary>
    /// Health may go above max here when damage is negative, which is why it is capped.
    /// </summary>
    public void Damage(int damage)
    {
        curHealth -= damage;
        events.onDamageEvent.Invoke();

        //Check for cap
        if (curHealth > maxHealth)
        {
            curHealth = maxHealth;
        }

        //Instant kill mechanic
        if(curHealth < 0)
        {
            Kill();
        }
    }

    /// <summary>
    /// Rotates the game object to face its movement
    /// </summary>
    /// <param name="target">target to face</param>
    public void LookAt(Transform target)
    {
        Vector3 dist = target.transform.position - transform.position;

        // Atan2 of (y, x) gives the angle from +X in degrees, for example a target straight above
        // gives 90, so the entity's local right axis points at the target.
        float angle = Mathf.Atan2(dist.y, dist.x) * Mathf.Rad2Deg;

        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
    }

    /// <summary>
    /// Sets the rotation of the entity to the specified angle
    /// </summary>
    /// <param name="angle">angle you wish to rotate to</param>
    public void SetFacingAngle(float angle)
    {
        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
    }

    /// <summary>
    /// Moves the entity by the inputted translation amount. This automatically compensates for the current angle of
    /// the entity so that if it is moved by x, it will move forwards, y, it will move to the left, and z it will move up in 2D.
    /// </summary>
    /// <param name="translation"></param>
    public void Move(Vector3 translation)
    {
        if(!Paused)
        {
            transform.position += translation;
        }
        
    }
}
