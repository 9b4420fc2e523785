/*
 * Drives one bullet once InstantiateProjectile is called. The bullet gets its own glowing material
 * and a sprite for its color. It then flies straight along its initial right vector until its
 * lifetime ends, it hits a wall, or it has hit more enemies than the shared Piercing count allows.
 */
using UnityEngine;

public class ProjectileBase : MonoBehaviour
{
    [SerializeField]
    public SpriteRenderer SpriteRend;
    public static int Piercing = 0;
    [SerializeField]
    private Material MatTemp;
    private int HitAmount = 0;
    [SerializeField]
    public Color BulletColor = Color.black;
    [SerializeField]
    private float BulletSpeed = .5f;
    private Vector3 Forward = Vector3.zero;
    [SerializeField]
    private float BulletLifeTime = 5;

    public Sprite redSprite;
    public Sprite blueSprite;
    public Sprite greenSprite;

    public bool explodeWhenDestroyed = false;



    public void InstantiateProjectile()
    {
        if (SpriteRend != null)
        {
            SpriteRend.color = BulletColor;
        }
        //get the material from resources, and start it with the color AND emission.
        MatTemp = Instantiate(Resources.Load<Material>("BulletGlow"));


        //this is in charge of making the color glow, and assigning the correct sprite.
        SpriteRend.material = MatTemp;
        SpriteRend.material.EnableKeyword("_EMISSION");
        Color glow = BulletColor * 1.8f;
        SpriteRend.material.SetColor("_EmissionColor", glow);
        if (BulletColor.Equals(Color.green))
        {
            SpriteRend.sprite = greenSprite;
        }

        if (BulletColor.Equals(Color.blue))
        {
            SpriteRend.sprite = blueSprite;
        }
        if (BulletColor.Equals(Color.red))
        {
            SpriteRend.sprite = redSprite;
        }
        // The direction is captured once, so turning the bullet later does not steer it.
        Forward = transform.right;
        Destroy(gameObject, BulletLifeTime);
    }

    private void OnDestroy()
    {
        Destroy(MatTemp);
    }
    public void SetBulletLife(float _Lifetime)
    {
        BulletLifeTime = _Lifetime;
    }
    public void SetBulletColor(Color _color)
    {
        BulletColor = _color;
    }
    public Color GetBulletColor()
    {
        return BulletColor;
    }
    private void Update()
    {
        // Moves BulletSpeed units each frame, not scaled by frame time.
        transform.position += Forward * BulletSpeed;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            HitAmount++;
            if (other.gameObject.GetComponent<Enemy>().color == BulletColor)
            {
                other.GetComponent<Enemy>().Kill();

                if(explodeWhenDestroyed)
                {
                    Grenade g = gameObject.AddComponent(typeof(Grenade)) as Grenade;
                    g.ShotCount = 15;
                    g.Explode(Color.green, true);
                }
            }
            else
            {
                // A wrong-color hit hides the bullet and grows the enemy by 0.01 on each axis; the
                // piercing check below still runs.
                gameObject.SetActive(false);
                other.transform.localScale += new Vector3(.01f, .01f, 0);
            }
            // With Piercing 0 the first enemy hit destroys the bullet; with Piercing 2 it survives
            // two hits and is destroyed on the third.
            if (HitAmount > Piercing)
            {
                Destroy(gameObject);
            }
        }
        if (other.tag == "Wall")
        {
            Destroy(gameObject);
        }
    }
}
