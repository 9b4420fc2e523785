using UnityEngine;

/// <summary>
/// Each button picks an upgrade index to send to the shop.
/// </summary>
public class UpgradeButton : MonoBehaviour
{

    [SerializeField]
    private int Upgrade; //determines which upgrade we are adding 
    private int Cost; //determines how much it will cost to upgrade.
    [SerializeField]
    private PlayerShop shop;

    private void StartUp()
    {
    }
    public void ButtonClicked()
    {
        shop.UpgradeClicked(Upgrade);
    }
}
