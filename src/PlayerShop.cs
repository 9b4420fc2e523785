/*
 * Runs the upgrade shop panel and its restart and menu buttons. Awake registers INSTANCE and hides
 * the panel, and each OnEnable reloads stats from PlayerPrefs using the same keys PlayerStats
 * uses. SkillValue[0] holds points and slots 1 to 4 hold the upgrade stats. UpgradeCost[0] mirrors
 * the points for the label, while slots 1 to 4 are prices. A purchase changes the arrays,
 * refreshes the labels and saves, and saving reloads the values.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerShop : MonoBehaviour
{
    public static PlayerShop INSTANCE;

    public enum Upgrade
    {
        POINTS = 0,
        HEALTH = 1,
        SPEED,
        PIERCING,
        FIRERATE
    }

    [SerializeField]
    private bool Save;

    // allow us to customize the skills to buy on the editor
    public int[] UpgradeCost = new int[5];
    public float[] SkillValue = new float[5];

    //GUI
    [SerializeField]
    private Text[] UpgradeText = new Text[5];

    public void RestartGame()
    {
        //reset waves
        GameObject WaveManager = GameObject.Find("Wave_Manager");
        // Expects an object named Wave_Manager in the scene.
        WaveManager.GetComponent<Wave_Manager>().ResetWaves();

        //create player
        GameObject Player_Temp = Instantiate(Resources.Load<GameObject>("Player"));
        Player_Temp.transform.parent = null;
        // The camera follows the new player instance through CameraLerp.
        Camera.main.GetComponent<CameraLerp>().SetTarget(Player_Temp.transform);

        //close pause menu
        Event_Manager.DeactivatePause();
        gameObject.SetActive(false);
    }
    public void FuckMenu()
    {
        // Loads the scene at build index 2.
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
    }

    private void Awake()
    {
        INSTANCE = this;
        gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        LoadStats();
    }
    private void Update()
    {
        if (Save)
        {
            SaveStats();
            Save = false;
        }
    }
    public void UpgradeClicked(int _upgrade)
    {
        // A purchase needs points at least equal to the price; otherwise no values change, but the
        // labels still refresh and the stats still save.
        if (SkillValue[0] >= UpgradeCost[_upgrade])
        {
            switch (_upgrade)
            {
                case (int)Upgrade.HEALTH:
                    SkillValue[_upgrade] += 20;
                    break;
                case (int)Upgrade.SPEED:
                    SkillValue[_upgrade] += .5f;
                    break;
                case (int)Upgrade.PIERCING:
                    SkillValue[_upgrade] += 1;
                    break;
                case (int)Upgrade.FIRERATE:
                    SkillValue[_upgrade] += .1f;
                    break;
                default:
                    break;
            }
            SkillValue[0] -= UpgradeCost[_upgrade];
            // The price grows by half, truncated: 100 becomes 150, then 225, then 337.
            UpgradeCost[_upgrade] += (int)(UpgradeCost[_upgrade] * .5f);
            // Keeps the points label in step with the points just spent.
            UpgradeCost[0] = (int)SkillValue[0];
        }
        UpdateStats();
        SaveStats();
    }
    private void UpdateStats()
    {

        // Label 0 shows points and labels 1 to 4 show prices, so UpgradeText needs five entries.
        UpgradeText[0].text = UpgradeCost[0] + string.Empty;
        for (int i = 1; i < 5; i++)
            UpgradeText[i].text = UpgradeCost[i] + " ";

    }
    public void CreateSkills()
    {

        SkillValue[0] = 0;
        UpgradeCost[0] = 0;
        SkillValue[1] = 30;
        SkillValue[2] = 10;
        SkillValue[3] = 0;
        SkillValue[4] = 0;
        for (int i = 1; i < 5; i++)
        {
            UpgradeCost[i] = 100;
        }
        UpdateStats();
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

        for (int i = 1; i < 5; i++)
        {
            // Setting i to 10 ends the loop, so CreateSkills runs only if costs 1 to 4 are all
            // zero, as on a first run with no saved keys.
            if (UpgradeCost[i] != 0)
            {
                i = 10;
            }
            if (i == 4)
            {
                // This CreateSkills does not save, so its defaults stay unsaved here until a
                // purchase or the Save switch.
                CreateSkills();
            }
        }
        UpgradeCost[0] = (int)SkillValue[0];
        UpdateStats();
    }
    public void SaveStats()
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
