/*
 * Player entity exposed through a static INSTANCE, with health taken from saved upgrade stats, an
 * on-screen kill counter and contact damage gated by an invincibility cooldown. Start loads the
 * stats and fills health. Update runs the base health checks and refreshes the kills text. When
 * the player is destroyed, the shop is reopened and the game is paused through Event_Manager. Kill
 * adds this run's points to the saved total.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : Entity
{
    public static Player INSTANCE;
    public float points;
    public Text pointsText;
    [SerializeField]
    private Image HealthBar;
    public Cooldown hitInvincibility;
    public AudioClip[] hurtSounds;
    public AudioClip deathLoop;

    public void Awake()
    {
        INSTANCE = this;
    }
    // Use this for initialization
    public void Start()
    {
        pointsText = GameObject.Find("Points").GetComponent<Text>();
        PlayerStats.INSTANCE.LoadStats();
        // maxHealth comes from the HEALTH entry of the skill values, so LoadStats must run first.
        maxHealth = PlayerStats.INSTANCE.SkillValue[(int)PlayerStats.Upgrade.HEALTH];
        curHealth = maxHealth;
        UpdateHealthBar();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        pointsText.text = "Kills " + points;
    }

    public virtual void OnDestroy()
    {
        base.OnDestroy();
        if(PlayerShop.INSTANCE != null)
        {
            PlayerShop.INSTANCE.gameObject.SetActive(true);
            PlayerShop.INSTANCE.LoadStats();
        }
        Event_Manager.ActivatePause();
    }

    public void UpdateHealthBar()
    {
        if (HealthBar != null)
            HealthBar.transform.localScale = new Vector3(curHealth / maxHealth, HealthBar.transform.localScale.y, 0f);
    }

    public override void Kill()
    {
        base.Kill();
        GetComponent<AudioSource>().PlayOneShot(deathLoop);
        //Save points 
        PlayerPrefs.SetFloat("PlayerPoints", PlayerPrefs.GetFloat("PlayerPoints", 0) + points);
    }

    public PlayerInput GetInputManager()
    {
        return GetComponent<PlayerInput>();
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        //Player taking damage
        if (other.tag == "Enemy")
        {
            if(hitInvincibility.IsOffCooldown())
            {
                // Damage(5f) resolves to the float overload, which only subtracts health without
                // raising the damage event or clamping. That is why the event is raised on the
                // next line, and why death is left to Entity.Update.
                Damage(5f);
                events.onDamageEvent.Invoke();
                GetComponent<AudioSource>().PlayOneShot(hurtSounds[UnityEngine.Random.Range(0, hurtSounds.Length)], 0.5f);
                hitInvincibility.Start();
            }
            
        }
        else if (other.tag == "Pickup")
        {
            other.GetComponent<ItemPickup>().Pickup();
        }
    }
}
