using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;
using Xunit;

// The engine stand-in and the game's scripts keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the example's scene, freshly built, with empty PlayerPrefs in a temporary
/// file and the pad plugged into slot One.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    protected GameScene scene;
    protected GamePadState pad = new GamePadState { IsConnected = true };

    protected SceneTest()
    {
        PlayerPrefs.FilePath = prefsFile;
        scene = GameScene.Build();
    }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }

    /// <summary>The PlayerPrefs of a game played before, read when the scene loads.</summary>
    protected void Saved(float points, float health = 30)
    {
        PlayerPrefs.SetFloat("PlayerPoints", points);
        PlayerPrefs.SetFloat("PlayerHealth", health);
        PlayerPrefs.SetFloat("PlayerSpeed", 10);
        foreach (string cost in new[] { "HealthCost", "SpeedCost", "PiercingCost", "FireRateCost" })
        {
            PlayerPrefs.SetInt(cost, 100);
        }
    }

    protected void Frames(int count)
    {
        GamePad.SetState(PlayerIndex.One, pad);
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    protected static Player Player
    {
        get { return Player.INSTANCE; }
    }

    protected static PlayerShoot Shoot
    {
        get { return Player.GetComponent<PlayerShoot>(); }
    }

    protected static T Private<T>(object target, string field)
    {
        return (T)GameScene.Field(target, field).GetValue(target);
    }

    /// <summary>An instance of a prefab, loaded into the scene on the next frame.</summary>
    protected static T Spawn<T>(GameObject prefab, float x, float y)
    {
        return UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity).GetComponent<T>();
    }

    protected static ProjectileBase[] Bullets()
    {
        return UnityEngine.Object.FindObjectsOfType<ProjectileBase>();
    }

    protected static bool Hidden(Component component)
    {
        return !component.GetComponent<Collider2D>().enabled && !component.GetComponent<SpriteRenderer>().enabled;
    }

    /// <summary>The names of the clips played since the last call.</summary>
    protected static List<string> Sounds()
    {
        List<string> names = AudioSource.played.Select(clip => clip.name).ToList();
        AudioSource.played.Clear();
        return names;
    }

    protected Text[] ShopLabels()
    {
        return Private<Text[]>(scene.shop, "UpgradeText");
    }
}
