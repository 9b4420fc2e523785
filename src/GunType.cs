/*
 * Base for scriptable gun assets. Subclasses spawn projectiles in Shoot, and Start clears the
 * optional cooldown.
 */
using UnityEngine;

public abstract class GunType : ScriptableObject
{
    public Cooldown shootCooldown;

    public abstract bool Shoot(Color color, Vector3 position, Quaternion rotation);

    public void Start()
    {
        if(shootCooldown != null)
        {
            shootCooldown.SetTimeLeft(0);
        }
    }
}
