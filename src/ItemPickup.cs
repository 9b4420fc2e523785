using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps in a copy of gunType for the length of switchBack, then restores the gun the player had
/// before any pickup, unless a later pickup has swapped in its own gun meanwhile.
/// </summary>
public class ItemPickup : MonoBehaviour
{
    public GunType gunType;
    private GunType oldGun;
    private GunType lentGun;

    public Cooldown switchBack;

    public void Pickup()
    {
        oldGun = Player.INSTANCE.GetComponent<PlayerShoot>().currentGun;
        // A gun still lent by another pickup is not kept: that pickup's old gun comes back instead.
        foreach (ItemPickup other in FindObjectsOfType<ItemPickup>())
        {
            if (other.lentGun == oldGun)
            {
                oldGun = other.oldGun;
            }
        }
        lentGun = Instantiate<GunType>(gunType);
        Player.INSTANCE.GetComponent<PlayerShoot>().currentGun = lentGun;
        Player.INSTANCE.GetComponent<PlayerShoot>().currentGun.shootCooldown.Start();

        switchBack.Start();

        StartCoroutine(ChangeGun(oldGun));
        //prevents you from picking it up again.
        GetComponent<Collider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
    }

    private void Update()
    {
    }
    IEnumerator ChangeGun(GunType type)
    {
        while (!switchBack.IsOffCooldown())
        {
            yield return null;
        }
        // The player may be gone by the time the timer ends, for example after a restart.
        if (Player.INSTANCE != null && Player.INSTANCE.GetComponent<PlayerShoot>().currentGun == lentGun)
        {
            Player.INSTANCE.GetComponent<PlayerShoot>().currentGun = type;
        }
        yield break;
    }
}
