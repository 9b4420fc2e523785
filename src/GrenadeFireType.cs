/*
 * Gun type that fires one projectile straight along the given rotation. The projectile is flagged
 * to explode when destroyed, then tinted, given the configured lifetime and placed before it is
 * started.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GunType/GrenadeFire")]
public class GrenadeFireType : GunType
{
    public GameObject projectilePrefab;
    public float bulletLifetime;

    public override bool Shoot(Color color, Vector3 position, Quaternion rotation)
    {
        GameObject bullet = Instantiate(projectilePrefab);
        ProjectileBase p = bullet.GetComponent<ProjectileBase>();
        p.explodeWhenDestroyed = true;

        bullet.GetComponent<ProjectileBase>().SetBulletColor(color);
        bullet.GetComponent<ProjectileBase>().SetBulletLife(bulletLifetime);
        bullet.transform.position = position;
        bullet.transform.rotation = rotation;
        bullet.GetComponent<ProjectileBase>().InstantiateProjectile();
        return true;
    }
}
