/*
 * Holds the saved upgrade values for gameplay code through the INSTANCE singleton. Awake loads
 * them from PlayerPrefs, so readers running in Start, such as PlayerInput and PlayerShoot, see
 * loaded values. The keys and array layout match PlayerShop's, with points in slot 0.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour
{
    public static PlayerStats INSTANCE;
    public enum Upgrade
    {
        POINTS = 0,
        HEALTH = 1,
        SPEED,
        PIERCING,
        FIRERATE
    }
    // allow us to customize the skills to buy on the editor
    public int[] UpgradeCost = new int[5];
    public float[] SkillValue = new float[5];

    private void Awake()
    {
        INSTANCE = this;
        LoadStats();
    }
    private void CreateSkills()
    {
        SkillValue[0] = 0;
        UpgradeCost[0] = 0;
        // First-run defaults: health 30, speed 10, piercing and fire rate 0, and every upgrade
        // priced at 100.
        SkillValue[1] = 30;
        SkillValue[2] = 10;
        SkillValue[3] = 0;
        SkillValue[4] = 0;
        for (int i = 1; i < 5; i++)
        {
            UpgradeCost[i] = 100;
        }
        // Saving calls LoadStats again; the costs are now 100, so that nested load does not
        // recreate the defaults.
        SaveStats();
    }
    public void LoadStats()
    {
        SkillValue[0] = PlayerPrefs.GetFloat("PlayerPoints", 0);
        SkillValue[1] = PlayerPrefs.GetFloat("PlayerHealth", 0);
        SkillValue[2] = PlayerPrefs.GetFloat("PlayerSpeed", 0);
        SkillValue[3] = PlayerPrefs.GetFloat("PlayerPiercing", 0);
        SkillValue[4] = PlayerPrefs.GetFloat("PlayerFireRate", 0);

        UpgradeCost[0] = PlayerPrefs.GetInt("PointsCost", 0);
        UpgradeCost[1] = PlayerPrefs.GetInt("HealthCost", 0);
        UpgradeCost[2] = PlayerPrefs.GetInt("SpeedCost", 0);
        UpgradeCost[3] = PlayerPrefs.GetInt("PiercingCost", 0);
        UpgradeCost[4] = PlayerPrefs.GetInt("FireRateCost", 0);

        // CreateSkills is reached only when i hits 4 with costs 1 to 4 all zero; any nonzero cost
        // sets i to 10 and ends the loop, so a saved HealthCost of 150 stops it at i 1.
        for (int i = 1; i < 5; i++)
        {
            if (UpgradeCost[i] != 0)
            {
                i = 10;
            }
            if(i == 4)
            {
                CreateSkills();
            }
        }
        UpgradeCost[0] = (int)SkillValue[0];
    }
    private void SaveStats()
    {
        //save stats
        PlayerPrefs.SetFloat("PlayerPoints", SkillValue[0]);
        PlayerPrefs.SetFloat("PlayerHealth", SkillValue[1]);
        PlayerPrefs.SetFloat("PlayerSpeed", SkillValue[2]);
        PlayerPrefs.SetFloat("PlayerPiercing", SkillValue[3]);
        PlayerPrefs.SetFloat("PlayerFireRate", SkillValue[4]);

        //save cost
        PlayerPrefs.SetInt("PointsCost", UpgradeCost[0]);
        PlayerPrefs.SetInt("HealthCost", UpgradeCost[1]);
        PlayerPrefs.SetInt("SpeedCost", UpgradeCost[2]);
        PlayerPrefs.SetInt("PiercingCost", UpgradeCost[3]);
        PlayerPrefs.SetInt("FireRateCost", UpgradeCost[4]);

        //save
        PlayerPrefs.Save();

        LoadStats();
    }
}
