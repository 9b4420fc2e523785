/*
 * Grenade that, once thrown, steps along its facing each frame and grows, then shrinks, around the
 * midpoint of its fuse. When the fuse runs out it bursts into a ring of projectiles. Throw records
 * the direction and half the fuse, and Update drives movement, scaling and the countdown. Explode
 * spawns ShotCount bullets evenly around 360 degrees and destroys the grenade. Ticking the test
 * flag in the inspector throws it.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{

    [SerializeField]
    public int ShotCount;
    Color ShotColor = Color.green;
    float shotIncrement;
    GameObject bullet;
    [SerializeField] bool test;
    bool Thrown = false;
    [SerializeField]
    float ExplodeTimer = 2f;
    Vector3 Forward = Vector3.zero;
    float speed = 0.1f;
    float halfTime;

    private void Update()
    {
        if (test)
        {
            Throw();
            test = false;
        }

        if (Thrown)
        {
            transform.position += (Forward * speed);
            ExplodeTimer -= Time.deltaTime;
            // Scale grows by 0.1 per frame for the first half of the fuse and shrinks afterwards.
            // With the default 2-second fuse, halfTime is 1 second.
            if(ExplodeTimer > halfTime)
            {
                transform.localScale += new Vector3(0.1f,0.1f,0);
            }
            else
            {
                transform.localScale -= new Vector3(0.1f, 0.1f, 0);
            }
            
            if(ExplodeTimer <= 0)
            {
                Explode(ShotColor);
            }
        }
    }

    void Throw()
    {
        Thrown = true;
        Forward = transform.right;
        halfTime = ExplodeTimer * 0.5f;
    }

    public void Explode (Color c, bool random = false)
    {
        // A template bullet is loaded from Resources and cloned for each shot, then destroyed once
        // all clones exist.
        bullet = GameObject.Instantiate(Resources.Load<GameObject>("BulletPrefab"));
        // With a ShotCount of 8 the increment is 45, so bullets leave at 0, 45, ..., 315 degrees.
        // A ShotCount of zero spawns nothing.
        shotIncrement = 360f / ShotCount;
        float angle = 0;
        for (int i = 0; i < ShotCount; i++)
        {
            if (random)
            {
                // In random mode each bullet independently gets blue, green or red with equal
                // odds, overriding c.
                int num = Random.Range(0, 3);
                if (num == 0)
                {
                    c = Color.blue;
                }
                if (num == 1)
                {
                    c = Color.green;
                }
                if (num == 2)
                {
                    c = Color.red;
                }
            }


            GameObject b = GameObject.Instantiate(bullet);
            b.GetComponent<ProjectileBase>().SetBulletColor(c);
            b.GetComponent<ProjectileBase>().explodeWhenDestroyed = true;
            b.GetComponent<ProjectileBase>().SetBulletLife(3f);
            b.transform.position = transform.position;
            b.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            b.GetComponent<ProjectileBase>().InstantiateProjectile();
            angle += shotIncrement;
        }

        Destroy(gameObject);
        Destroy(bullet);
    }
}
