/*
 * Pickup that heals a collider tagged Player by HealAmount on trigger contact, then destroys
 * itself.
 */
using UnityEngine;

public class HealthPack : MonoBehaviour
{

    [SerializeField]
    private float HealAmount;


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<Player>().Heal(HealAmount);
            Destroy(this.gameObject);
        }
    }
}
