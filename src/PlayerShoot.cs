/*
 * Fires the equipped gun in one of three colors and gives matching sound and glow feedback.
 * SetGunColor clears all three color flags and sets one. CalculateColor turns the flags into a
 * Color, and Shoot, PlaySound and Update all read that color. The gun's shootCooldown decides when
 * firing is allowed.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    public enum GunColor
    {
        RED,
        GREEN,
        BLUE
    }
    public GunType currentGun;
    public Sprite greenSprite;
    public Sprite redSprite;
    public Sprite blueSprite;
    private int Piercing;
    public bool green = false;
    public bool red = false;
    public bool blue = false;

    public Material[] colorChangers;
    // Sounds 
    public AudioClip[] redPews;
    public AudioClip[] bluePews;
    public AudioClip[] greenPews;
    public AudioClip[] rainbow;

    public void Awake()
    {
    }
    public void Start()
    {
        // Makes the starting gun ready at once; ProjectileBase.Piercing is a static value shared
        // by all bullets.
        currentGun.shootCooldown.SetTimeLeft(0);
        ProjectileBase.Piercing = (int)PlayerStats.INSTANCE.SkillValue[(int)(PlayerStats.Upgrade.PIERCING)];
    }
    public void Shoot()
    {
        if (currentGun != null && currentGun.shootCooldown.IsOffCooldown())
        {
            if (currentGun.Shoot(CalculateColor(), transform.position, transform.rotation))
            {
                PlaySound();

            }
            else
            {
                // When the gun returns false, a random rainbow clip plays instead of the color
                // sound.
                GetComponent<AudioSource>().PlayOneShot(rainbow[Random.Range(0, rainbow.Length)]);
            }
            // The cooldown restarts whether or not the gun reported success.
            currentGun.shootCooldown.Start();
        }
    }
    //Sets the current gun color.
    public void SetGunColor(GunColor color)
    {
        //Turns off everything first.
        green = false;
        red = false;
        blue = false;

        if (color == GunColor.BLUE)
        {
            blue = true;
            GetComponent<SpriteRenderer>().sprite = blueSprite;
        }
        if (color == GunColor.GREEN)
        {
            green = true;
            GetComponent<SpriteRenderer>().sprite = greenSprite;
        }
        if (color == GunColor.RED)
        {
            red = true;
            GetComponent<SpriteRenderer>().sprite = redSprite;
        }
    }
    public void SetBlue()
    {
        SetGunColor(GunColor.BLUE);
    }
    public void SetGreen()
    {
        SetGunColor(GunColor.GREEN);
    }
    public void SetRed()
    {
        SetGunColor(GunColor.RED);
    }
    private void Update()
    {
        foreach (Material m in colorChangers)
        {
            m.EnableKeyword("_EMISSION");
            // The target emission is twice the gun color; Lerp with Time.deltaTime * 15 closes a
            // quarter of the gap per frame at 60 fps.
            Color toThis = CalculateColor() * 2;
            Color currentColor = m.GetColor("_EmissionColor");
            toThis = Color.Lerp(currentColor, toThis, Time.deltaTime * 15);
            m.SetColor("_EmissionColor", toThis);
        }

    }
    //this function uses the color of the gun to get the color for the sound.
    public void PlaySound()
    {
        // Black, the color when no flag is set, matches none of the three and plays nothing; blue
        // plays at half the volume of the others.
        if (CalculateColor().Equals(Color.green))
        {
            GetComponent<AudioSource>().PlayOneShot(greenPews[Random.Range(0, greenPews.Length)], .5f);
        }
        if (CalculateColor().Equals(Color.blue))
        {
            GetComponent<AudioSource>().PlayOneShot(bluePews[Random.Range(0, bluePews.Length)], .25f);
        }
        if (CalculateColor().Equals(Color.red))
        {
            GetComponent<AudioSource>().PlayOneShot(redPews[Random.Range(0, redPews.Length)], .5f);
        }
    }
    public Color CalculateColor()
    {
        // The flags are checked in the order red, blue, green, and with no flag set the result is
        // black.
        if (red)
            return Color.red;
        if (blue)
            return Color.blue;
        if (green)
            return Color.green;
        return Color.black;
    }
}
