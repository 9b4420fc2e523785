using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts living enemies across child spawners each frame and starts a larger wave once few remain.
/// </summary>
public class Wave_Manager : MonoBehaviour
{

    public Text textfield;                                  //displays the Wave text on the game screen

    [SerializeField]
    EntitySpawner[] Spawners;                               //an array to hold all of the entity spawners
    [SerializeField]
    int WaveNumber;                                         //holds the current wave number
    [SerializeField]
    int TotalLeft;                                          //holds the number of alive enemies at any time
    [SerializeField]
    int TotalInWave;                                        //holds the max number of enemies contained in a wave
    [SerializeField]
    int NextWaveAmount;                                     //holds the number of remaining enemies before a new wave spawns
    [SerializeField]
    int EnemiesPerSpawn = 25;                               //holds the number of enemies to spawn from each spawner
    [SerializeField]
    int NumberofSpawns = 4;                                 //holds the number of spawners to use each wave

    // Use this for initialization
    void Start()
    {
        Spawners = GetComponentsInChildren<EntitySpawner>();    //insert all script references into the array

        NewWave();                                              //spawns a new wave of enemies
    }

    // Update is called once per frame
    void Update()
    {
        // This is recomputed from zero each frame so dead enemies drop out of the count.
        TotalLeft = 0;                                          //resets the count of number of enemies left alive
        for (int x = 0; x < Spawners.Length; x++)
        { 
            TotalLeft = TotalLeft + Spawners[x].GetEnemiesLeft();   //adds the number of enemies remaining in each spawner to total
        }
        // The <= 0 check still fires when the threshold truncates to 0, such as for waves under 10
        // enemies.
        if (TotalLeft < NextWaveAmount || TotalLeft <= 0)           //determines if the next wave needs to be spawned, then calls the new wave function
        {
            NewWave();
        }

        textfield.text = "Wave " + WaveNumber;                   //sets the text component to the number of waves
    }

    public void ResetWaves()                                        //resets the waves, for new game start purposes
    {
        // This is set to 3 because NewWave adds one before spawning, so a reset game starts with 4
        // spawners.
        NumberofSpawns = 3;
        EnemiesPerSpawn = 25;
        WaveNumber = 0;

        for (int x = 0; x < Spawners.Length; x++)
        {
            Spawners[x].Reset();
        }

        NewWave();
    }

    void NewWave()                                          //the new wave function
    {
        WaveNumber++;                                       //increments the number of waves
        NumberofSpawns++;                                   //increments the number of spawners used
        // Once the spawner count reaches the array length it drops back to 4 and each spawner gets
        // 2 more enemies. With 6 spawners, 5 spawners are used, then 4 with 27 each.
        if (NumberofSpawns >= Spawners.Length)               //determines if all spawners have been used, then resets the count
        {
            EnemiesPerSpawn = EnemiesPerSpawn + 2;           //increments the number of enemies per spawner
            NumberofSpawns = 4;                              //resets the number of spawners used
        }
        for (int x = 0; x < NumberofSpawns; x++)             //sets a for loop to spawn in all desired spawns for the current wave
        {
            Spawners[x].Spawn(EnemiesPerSpawn);              //instructs the spawner number against x to spawn a specified number of enemies
        }
        TotalInWave = NumberofSpawns * EnemiesPerSpawn;      //sets the total in wave, for use when dealing with the next wave number
        // Threshold is 10% of the wave, truncated; with 5 spawners of 25 enemies that is 125 * 0.1
        // = 12, so the next wave starts below 12 alive.
        NextWaveAmount = (int)(TotalInWave * 0.1f);         //sets the number for the goal to use the next wave, currently set to 10%
    }


}
