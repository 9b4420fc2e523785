/*
 * Gun type that spawns one projectile from the prefab at the given position and rotation. It tints
 * the projectile, sets its lifetime, starts it and reports true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GunType/SingleFire")]
public class SingleFireGunType : GunType
{
    public GameObject projectilePrefab;
    public float bulletLifetime;

    public override bool Shoot(Color color, Vector3 position, Quaternion rotation)
    {

        GameObject bullet = Instantiate(projectilePrefab);
        bullet.GetComponent<ProjectileBase>().SetBulletColor(color);
        bullet.GetComponent<ProjectileBase>().SetBulletLife(bulletLifetime);
        bullet.transform.position = position;
        bullet.transform.rotation = rotation;
        bullet.GetComponent<ProjectileBase>().InstantiateProjectile();
        return true;
    }
}
