/*
 * Enemy entity with passive and aggressive sprites and a one-time death sequence that replaces the
 * base Kill. On death it raises the death event, spawns a particle effect that lasts five seconds
 * and hides the sprite and collider. It then triggers the shockwave, plays a random death sound
 * and destroys the object after one second so the sound can finish. Finally it adds a point to the
 * player and may drop a random upgrade.
 */
using UnityEngine;

public class Enemy : Entity
    {   //types of enemy
        public Sprite passive;
        public Sprite aggressive;
        public Color color;

        //death sounds
        public AudioClip[] deathSounds;

        //death effects
        public GameObject[] upgradeDrops;
        public float upgradeChance;

        /// <summary>
        /// Stops Kill from running again while the object waits out its delayed destroy, because
        /// Entity.Update calls Kill every frame while health is at or below zero.
        /// </summary>
        private bool dead;

        public void SetPassive()
        {
            GetComponent<SpriteRenderer>().sprite = passive;
        }

        public void SetAggressive()
        {
            GetComponent<SpriteRenderer>().sprite = aggressive;
        }
    public override void Kill()
    {
        if (dead)
        {
            return;
        }
        dead = true;

        //Instantiate blood splatter
        events.onDeathEvent.Invoke();
        if (particlePrefab != null)
        {
            GameObject blood = Instantiate(particlePrefab, transform.position, Quaternion.identity);
            Destroy(blood, 5f);
        }

        //Hide the enemy so destory after more death effects
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        gameObject.GetComponent<Collider2D>().enabled = false;

        //Shockwave 
        WaveExploPostProcessing wave = WaveExploPostProcessing.Get();
        if (wave)
        {
            wave.Explode(transform.position);
        }

        //Death sound embed to gameobject
        GetComponent<AudioSource>().PlayOneShot(deathSounds[UnityEngine.Random.Range(0, deathSounds.Length)], 0.5f);

        //Destory after clips
        Destroy(gameObject, 1f);

        Player.INSTANCE.points++;

        //Spawn upgrade drops
        if (Random.Range(0f, 100f)/100f < upgradeChance && upgradeDrops.Length > 0)
        {
            Instantiate(upgradeDrops[Random.Range(0, upgradeDrops.Length)], transform.position, Quaternion.identity);
        }
    }

}
