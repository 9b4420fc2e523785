/*
 * Gun type that always fires three projectiles, one green, one blue and one red, in a 30-degree
 * fan around the given rotation. The color argument only decides which of them flies straight. The
 * other two take the +15 and -15 degree offsets. Shoot returns false, unlike the other shot types
 * shown.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GunType/RainbowFire")]
public class RainbowGunType : GunType
{
    public GameObject projectilePrefab;
    public float bulletLifetime;

    public override bool Shoot(Color color, Vector3 position, Quaternion rotation)
    {
        // Offsets start at zero, so a color that is not exactly green, red or blue sends all three
        // bullets straight ahead on top of each other.
        float angleGreen = 0;
        float angleRed = 0;
        float angleBlue = 0;
        if (color.Equals(Color.green))
        {
            angleGreen = 0;
            angleRed = -15f;
            angleBlue = 15f;
        }

        if (color.Equals(Color.red))
        {
            angleGreen = -15f;
            angleRed = 0;
            angleBlue = 15f;
        }

        // For example, when firing blue, the blue bullet goes straight, green at +15 and red at
        // -15 degrees about Z.
        if (color.Equals(Color.blue))
        {
            angleGreen = 15f;
            angleRed = -15f;
            angleBlue = 0;
        }

        GameObject bulletGreen = Instantiate(projectilePrefab);
        bulletGreen.GetComponent<ProjectileBase>().SetBulletColor(Color.green);
        bulletGreen.GetComponent<ProjectileBase>().SetBulletLife(bulletLifetime);
        bulletGreen.transform.position = position;
        bulletGreen.transform.rotation = Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + angleGreen);
        bulletGreen.GetComponent<ProjectileBase>().InstantiateProjectile();

        GameObject bulletBlue = Instantiate(projectilePrefab);
        bulletBlue.GetComponent<ProjectileBase>().SetBulletColor(Color.blue);
        bulletBlue.GetComponent<ProjectileBase>().SetBulletLife(bulletLifetime);
        bulletBlue.transform.position = position;
        bulletBlue.transform.rotation = Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + angleBlue);
        bulletBlue.GetComponent<ProjectileBase>().InstantiateProjectile();

        GameObject bulletRed = Instantiate(projectilePrefab);
        bulletRed.GetComponent<ProjectileBase>().SetBulletColor(Color.red);
        bulletRed.GetComponent<ProjectileBase>().SetBulletLife(bulletLifetime);
        bulletRed.transform.position = position;
        bulletRed.transform.rotation = Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + angleRed);
        bulletRed.GetComponent<ProjectileBase>().InstantiateProjectile();
        return false;
    }
}
