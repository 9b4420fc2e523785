/*
 * Scriptable gun type that fires two copies of the projectile prefab from the same point. One is
 * turned +15 degrees about Z and the other -15 degrees, so they fan 30 degrees apart. Each copy is
 * tinted, given its lifetime and placed before it is started.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GunType/DoubleFire")]
public class DoubleFireType : GunType
{
    public GameObject projectilePrefab;
    public float bulletLifetime;

    public override bool Shoot(Color color, Vector3 position, Quaternion rotation)
    {

        GameObject bullet = Instantiate(projectilePrefab);
        bullet.GetComponent<ProjectileBase>().SetBulletColor(color);
        bullet.GetComponent<ProjectileBase>().SetBulletLife(bulletLifetime);
        bullet.transform.position = position;
        // Only Z is offset. For a rotation of Z = 90, the two bullets leave at 105 and 75 degrees.
        bullet.transform.rotation = Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + 15f);
        bullet.GetComponent<ProjectileBase>().InstantiateProjectile();

        GameObject bullet2 = Instantiate(projectilePrefab);
        bullet2.GetComponent<ProjectileBase>().SetBulletColor(color);
        bullet2.GetComponent<ProjectileBase>().SetBulletLife(bulletLifetime);
        bullet2.transform.position = position;
        bullet2.transform.rotation = Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z - 15f);
        bullet2.GetComponent<ProjectileBase>().InstantiateProjectile();
        return true;
    }
}
