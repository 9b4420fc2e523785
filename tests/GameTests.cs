/*
 * Runs the game scene frame by frame and checks each behaviour by what it leaves behind:
 * positions, texts, saved prefs, pad motors, sounds and the bullets in play. Each test sets pad
 * input, spawns or edits objects, advances a counted number of frames and then asserts. Timings
 * are therefore read in frames of the fixed 0.02-second step, where 50 frames make one second.
 * Sounds() is also called on its own to drain earlier sounds, so that a later assert sees only the
 * ones made after it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;
using Xunit;

/// <summary>One test for each job in shared/JOBS.md, in its order, then the rules they rest on.</summary>
public class GameTests : SceneTest
{
    [Fact]
    public void StartingAGameSavesDefaultsAndSpawnsWaveOne()
    {
        Frames(1);

        // Pointing PlayerPrefs at the test's prefs file before reading makes these asserts check
        // what the first frame saved there.
        PlayerPrefs.FilePath = prefsFile;
        Assert.Equal(30, PlayerPrefs.GetFloat("PlayerHealth"));
        Assert.Equal(10, PlayerPrefs.GetFloat("PlayerSpeed"));
        Assert.Equal(100, PlayerPrefs.GetInt("FireRateCost"));
        Assert.Equal(30, Player.curHealth);
        Assert.Equal(30, Player.maxHealth);
        Assert.Equal(15, Object.FindObjectsOfType<Enemy>().Length);
        Assert.Equal("Wave 1", scene.waveText.text);
        Assert.Equal("Kills 0", scene.pointsText.text);
        Assert.Equal("Score: 0", scene.scoreText.text);
    }

    [Fact]
    public void LeftStickMovesAtTheSavedSpeedAndRightStickTurns()
    {
        pad.ThumbSticks.Left.X = 1;
        pad.ThumbSticks.Right.Y = 1;
        // At 0.02 s a frame, 50 frames make one second, so the saved speed of 10 moves the player
        // 10 units along x.
        Frames(50);

        Assert.Equal(10f, Player.transform.position.x, 3);
        // A right stick of (0, 1) points straight up, and atan2(1, 0) is 90 degrees about z.
        Assert.Equal(90f, Player.transform.rotation.eulerAngles.z, 3);

        Event_Manager.ActivatePause();
        Frames(10);
        // The stick is still held, so an unchanged x shows that pause stops movement.
        Assert.Equal(10f, Player.transform.position.x, 3);
    }

    [Fact]
    public void FaceButtonsPickTheColourAndReleaseFiresTheReleasedEvent()
    {
        Frames(1);
        PlayerInput input = Player.GetComponent<PlayerInput>();
        int pressed = 0, released = 0;
        input.faceButtonEvents.aButtonPressed.AddListener(() => pressed++);
        input.faceButtonEvents.aButtonReleased.AddListener(() => released++);

        pad.Buttons.A = ButtonState.Pressed;
        Frames(1);
        Assert.True(Shoot.green);
        Assert.Same(Shoot.greenSprite, Player.GetComponent<SpriteRenderer>().sprite);
        Color glow = Shoot.colorChangers[0].GetColor("_EmissionColor");
        // The emission colour is lit green only, with g strictly between 0 and 2.
        Assert.True(glow.g > 0 && glow.g < 2 && glow.r == 0);

        pad.Buttons.A = ButtonState.Released;
        pad.Buttons.B = ButtonState.Pressed;
        Frames(1);
        // Releasing A raises its released event once, and B pressed in the same frame moves the
        // colour to red.
        Assert.Equal((1, 1), (pressed, released));
        Assert.True(Shoot.red && !Shoot.green);

        pad.Buttons.X = ButtonState.Pressed;
        Frames(1);
        Assert.True(Shoot.blue && !Shoot.red);
    }

    [Fact]
    public void FirstTriggerPullFiresAtOnceThenWaitsForTheCooldown()
    {
        pad.Buttons.A = ButtonState.Pressed;
        pad.Triggers.Right = 1;
        Frames(3);

        // Three frames with the trigger held give one bullet, coloured by the A press made in the
        // same frames.
        ProjectileBase bullet = Assert.Single(Bullets());
        Assert.Equal(Color.green, bullet.GetBulletColor());
        Assert.Equal(new[] { "green shot" }, Sounds());

        Frames(3);
        Assert.Single(Bullets());
        // Three more frames with the trigger still held bring no new shot and no sound.
        Assert.Empty(Sounds());

        // A gradual pull that reads below the threshold for one step still fires on crossing it.
        pad.Triggers.Right = 0;
        Frames(10);
        pad.Triggers.Right = .1f;
        Frames(1);
        pad.Triggers.Right = 1;
        Frames(1);
        // There is only one sound: the step at .1 fires nothing and the step to 1 fires once.
        Assert.Equal(new[] { "green shot" }, Sounds());
    }

    [Fact]
    public void EachGunTypeFiresItsPattern()
    {
        Frames(30);
        Shoot.SetRed();
        // Drains the sounds made so far, so the sound check below sees only the shots fired here.
        Sounds();

        // Calls Shoot directly rather than through the trigger, and returns only the bullets that
        // were not there before, by set difference.
        ProjectileBase[] Fire(GunType gun)
        {
            ProjectileBase[] before = Bullets();
            Shoot.currentGun = gun;
            Shoot.Shoot();
            return Bullets().Except(before).ToArray();
        }

        Assert.Equal(Color.red, Assert.Single(Fire(scene.singleFire)).GetBulletColor());
        // The double shot leaves at plus and minus 15 degrees, and Euler wraps -15 to 345, which
        // gives the sorted pair 15, 345.
        Assert.Equal(new[] { 15f, 345f }, Fire(scene.doubleFire).Select(b => b.transform.rotation.eulerAngles.z).OrderBy(z => z));
        // Each sound is mapped to red or black, so anything but two red shots shows up as black.
        Assert.Equal(new[] { Color.red, Color.red }, Sounds().Select(name => name == "red shot" ? Color.red : Color.black));
        ProjectileBase[] rainbow = Fire(scene.rainbowFire);
        Assert.Equal(3, rainbow.Select(b => b.GetBulletColor()).Distinct().Count());
        Assert.Equal(new[] { "rainbow shot" }, Sounds());
        Assert.True(Assert.Single(Fire(scene.grenadeFire)).explodeWhenDestroyed);
    }

    [Fact]
    public void BulletKillsItsOwnColourAndVanishesOnAnother()
    {
        // Prefab 0 is the red enemy, as its death sound in a later test shows.
        Enemy enemy = Spawn<Enemy>(scene.enemyPrefabs[0], 3, 0);
        Frames(1);
        Shoot.SetGreen();
        Shoot.Shoot();
        Frames(4);

        Assert.Empty(Bullets());
        Assert.False(Hidden(enemy));
        // A green shot on the red enemy uses up the bullet but leaves the enemy alive, scaled to
        // 1.01 in x.
        Assert.Equal(1.01f, enemy.transform.localScale.x, 4);

        Frames(10);
        Shoot.SetRed();
        Shoot.Shoot();
        Frames(4);
        Assert.Empty(Bullets());
        Assert.True(Hidden(enemy));
        Assert.Equal(1, Player.points);
    }

    [Fact]
    public void ThrownGrenadeGrowsShrinksAndBurstsIntoEvenlySpreadBullets()
    {
        Grenade grenade = new GameObject("Grenade").AddComponent<Grenade>();
        grenade.ShotCount = 8;
        GameScene.Set(grenade, "test", true);
        Frames(50);
        // After one second the grenade has grown past a scale of 5 and moved past x = 4.
        Assert.True(grenade.transform.localScale.x > 5);
        Assert.True(grenade.transform.position.x > 4);

        // Steps one frame at a time, up to 60, and stops once the stub's bool conversion reports
        // the grenade destroyed.
        for (int i = 0; i < 60 && grenade; i++)
        {
            Frames(1);
        }
        Assert.True(grenade == null);
        // Eight bullets spread over 360 degrees sit 45 apart (0, 45, … 315), and rounding hides
        // the float error from the rotation.
        Assert.Equal(Enumerable.Range(0, 8).Select(i => i * 45f),
                     Bullets().Select(b => b.transform.rotation.eulerAngles.z).OrderBy(z => z).Select(z => (float)System.Math.Round(z)));
    }

    [Fact]
    public void DyingEnemyHidesBurstsScoresDropsAndGoesAfterASecond()
    {
        Enemy enemy = Spawn<Enemy>(scene.enemyPrefabs[0], -4, 1);
        Frames(1);
        // With a chance of 1 the drop is certain, and the search below for another transform at
        // (-4, 1) relies on it.
        enemy.upgradeChance = 1;
        Sounds();
        enemy.Kill();

        Assert.True(Hidden(enemy));
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        Assert.Equal(new[] { "Red Enemy death" }, Sounds());
        Assert.Equal(1, Player.points);
        Frames(1);
        Color wave = WaveExploPostProcessing.Get().waveMaterial.GetColor("_Wave");
        // The wave effect's colour carries the death position, with x in r and y in g.
        Assert.Equal((-4f, 1f), (wave.r, wave.g));
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.position.x == -4 && t.position.y == 1 && t != enemy.transform);

        Frames(50);
        // 51 frames after the kill, just over one second, the enemy itself is destroyed.
        Assert.True(enemy == null);
    }

    [Fact]
    public void HealthRulesOnAnEnemy()
    {
        Enemy enemy = Spawn<Enemy>(scene.enemyPrefabs[1], -5, 0);
        Frames(1);
        enemy.maxHealth = enemy.curHealth = 10;
        int damaged = 0, healed = 0;
        enemy.events.onDamageEvent.AddListener(() => damaged++);
        enemy.events.onHealEvent.AddListener(() => healed++);

        enemy.Damage(3);
        enemy.Damage(3f);
        // 3 + 3 takes health from 10 down to 4, yet only one of the two Damage overloads raises
        // onDamageEvent.
        Assert.Equal((4f, 1), (enemy.curHealth, damaged));
        enemy.Heal(100);
        // Healing by 100 stops at maxHealth 10 and raises the heal event once.
        Assert.Equal((10f, 1), (enemy.curHealth, healed));

        Event_Manager.ActivatePause();
        enemy.Move(new Vector3(1, 0, 0));
        // A paused enemy ignores Move, while after unpausing the same call moves it by 1.
        Assert.Equal(-5f, enemy.transform.position.x);
        Event_Manager.DeactivatePause();
        enemy.Move(new Vector3(1, 0, 0));
        Assert.Equal(-4f, enemy.transform.position.x);

        enemy.Damage(10f);
        Assert.False(Hidden(enemy));
        Frames(1);
        // Health at zero hides the enemy only on the next frame, not within the Damage call.
        Assert.True(Hidden(enemy));

        Enemy other = Spawn<Enemy>(scene.enemyPrefabs[1], -5, -3);
        Frames(1);
        other.Damage(2);
        // No frame runs after this int Damage, yet the enemy is already hidden.
        Assert.True(Hidden(other));
    }

    [Fact]
    public void TouchingAnEnemyHurtsOnceUntilInvincibilityEndsAndAHealthPackHeals()
    {
        Frames(60);
        Spawn<Enemy>(scene.enemyPrefabs[0], 0, 0);
        Frames(1);
        // Touching the red enemy costs 5 of 30 health, and the bar's x scale follows at 25/30.
        Assert.Equal(25, Player.curHealth);
        Assert.Equal(25f / 30f, Player.GetComponentsInChildren<UnityEngine.UI.Image>()[0].transform.localScale.x, 4);
        Assert.Equal(new[] { "hurt" }, Sounds());

        Spawn<Enemy>(scene.enemyPrefabs[1], 0, 0);
        Frames(1);
        // A second touch straight after does nothing while invincibility lasts.
        Assert.Equal(25, Player.curHealth);
        Frames(50);
        Spawn<Enemy>(scene.enemyPrefabs[2], 0, 0);
        Frames(1);
        // A second later invincibility has ended, and the third enemy costs 5 more, taking health
        // from 25 to 20.
        Assert.Equal(20, Player.curHealth);

        HealthPack pack = Spawn<HealthPack>(scene.drops[0], 0, 0);
        Frames(1);
        // The pack brings health back to the full 30 and is destroyed on pickup.
        Assert.Equal(30, Player.curHealth);
        Assert.True(pack == null);
    }

    [Fact]
    public void PlayerDeathSavesKillsOpensTheShopAndPauses()
    {
        Saved(7);
        Frames(1);
        Enemy enemy = Object.FindObjectsOfType<Enemy>()[0];
        Player.points = 4;
        Player.curHealth = 0;
        Sounds();
        Frames(1);

        Assert.Contains("player death", Sounds());
        // The 7 saved kills plus the 4 of this run give 11, both in PlayerPrefs and on the shop's
        // first label.
        Assert.Equal(11, PlayerPrefs.GetFloat("PlayerPoints"));
        Assert.True(scene.shop.gameObject.activeSelf);
        Assert.Equal("11", ShopLabels()[0].text);
        Vector3 before = enemy.transform.position;
        enemy.Move(new Vector3(1, 0, 0));
        // With the game paused by the death, Move leaves the enemy where it was.
        Assert.Equal(before, enemy.transform.position);
    }

    [Fact]
    public void PickupLendsACopyOfItsGunUntilSwitchBack()
    {
        Frames(1);
        ItemPickup pickup = Spawn<ItemPickup>(scene.drops[1], 0, 0);
        Frames(1);

        Assert.IsType<DoubleFireType>(Shoot.currentGun);
        // The gun is a copy of the scene's double-fire gun, not the same instance.
        Assert.NotSame(scene.doubleFire, Shoot.currentGun);
        Assert.True(Hidden(pickup));

        Frames(250);
        Assert.IsType<DoubleFireType>(Shoot.currentGun);
        Frames(2);
        // The loan ends between 250 and 252 frames (5 to 5.04 s), and then the single-fire gun
        // returns.
        Assert.Same(scene.singleFire, Shoot.currentGun);

        // A second pickup while the first is lent keeps its gun to its own end, then the gun from before both.
        Spawn<ItemPickup>(scene.drops[1], 0, 0);
        Frames(100);
        Spawn<ItemPickup>(scene.drops[2], 0, 0);
        Frames(160);
        // At 260 frames, past the end of the first double pickup's loan, the rainbow gun is still
        // held.
        Assert.IsType<RainbowGunType>(Shoot.currentGun);
        Frames(100);
        // 260 frames (5.2 s) after its own pickup the rainbow loan ends, and single fire comes
        // back.
        Assert.Same(scene.singleFire, Shoot.currentGun);
    }

    [Fact]
    public void ClearingAWaveSpawnsALargerOne()
    {
        Frames(1);
        foreach (Enemy enemy in Object.FindObjectsOfType<Enemy>())
        {
            enemy.Kill();
        }
        Frames(52);

        Assert.Equal("Wave 2", scene.waveText.text);
        // Wave 2 holds 20 enemies, 5 more than the 15 of wave 1.
        Assert.Equal(20, Object.FindObjectsOfType<Enemy>().Length);
    }

    [Fact]
    public void UpgradeButtonBuysWhenThePointsCoverTheCost()
    {
        Saved(200);
        Frames(1);
        Player.curHealth = 0;
        Frames(1);
        // Button 1 buys the skill at index 2: of the 200 points, 100 pay for it, speed goes from
        // 10 to 10.5 and its next cost rises to 150.
        scene.upgradeButtons[1].onClick.Invoke();

        Assert.Equal(new[] { 100f, 30, 10.5f, 0, 0 }, scene.shop.SkillValue);
        Assert.Equal(new[] { 100, 100, 150, 100, 100 }, scene.shop.UpgradeCost);
        // The first label shows the 100 points left, without the trailing space that the cost
        // labels have.
        Assert.Equal(new[] { "100", "100 ", "150 ", "100 ", "100 " }, ShopLabels().Select(label => label.text));
        PlayerPrefs.FilePath = prefsFile;
        PlayerStats.INSTANCE.LoadStats();
        // Reloading from the prefs file shows that the bought speed was saved.
        Assert.Equal(10.5f, PlayerStats.INSTANCE.SkillValue[(int)PlayerStats.Upgrade.SPEED]);

        scene.upgradeButtons[1].onClick.Invoke();
        Assert.Equal(new[] { 100f, 30, 10.5f, 0, 0 }, scene.shop.SkillValue);
        // A second click with 100 points against a cost of 150 changes nothing.
        Assert.Equal(150, scene.shop.UpgradeCost[2]);
    }

    [Fact]
    public void RestartBringsANewPlayerWithTheBoughtStats()
    {
        Saved(0, 50);
        Frames(1);
        Player old = Player;
        Player.curHealth = 0;
        Frames(1);
        scene.restartButton.onClick.Invoke();
        Frames(2);

        Assert.NotSame(old, Player);
        // The new player takes the saved maximum health of 50 and starts full.
        Assert.Equal((50f, 50f), (Player.maxHealth, Player.curHealth));
        Assert.Same(Player.transform, Camera.main.GetComponent<CameraLerp>().target);
        Assert.False(scene.shop.gameObject.activeSelf);
        Assert.Equal("Wave 1", scene.waveText.text);
        Enemy enemy = Object.FindObjectsOfType<Enemy>()[0];
        Vector3 before = enemy.transform.position;
        enemy.Move(new Vector3(1, 0, 0));
        // Move works again, so the restart has lifted the pause.
        Assert.Equal(before.x + 1, enemy.transform.position.x);
    }

    [Fact]
    public void MenuButtonLoadsSceneTwo()
    {
        Frames(1);
        scene.menuButton.onClick.Invoke();
        Frames(1);

        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(GameObject.Find("Wave_Manager"));
    }

    [Fact]
    public void CameraFollowsOutsideTheDeadZoneWithinTheMap()
    {
        Frames(1);
        Player.transform.position = new Vector3(.5f, .5f, 0);
        Frames(100);
        // Inside the dead zone the camera stays at the origin and keeps its z of -10.
        Assert.Equal((0f, 0f, -10f), (Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z));

        Player.transform.position = new Vector3(15, 8, 0);
        Frames(200);
        // Far right and up, the camera stops short at x = 16 − 5 × 16/9, about 7.11, and at y = 4.
        Assert.Equal(16 - 5 * 16f / 9f, Camera.main.transform.position.x, 2);
        Assert.Equal(4f, Camera.main.transform.position.y, 2);
    }

    [Fact]
    public void HudShowsScoreKillsAndTheHealthBar()
    {
        Frames(1);
        Player.points = 3;
        Player.Damage(15);
        Frames(1);

        Assert.Equal("Score: 3", scene.scoreText.text);
        Assert.Equal("Kills 3", scene.pointsText.text);
        // 15 damage out of 30 halves the health bar's x scale, and both score and kills show the 3
        // points.
        Assert.Equal(.5f, Player.GetComponentsInChildren<UnityEngine.UI.Image>()[0].transform.localScale.x);
    }

    [Fact]
    public void VibrateRunsTheMotorsForItsTimeAndTriggersRead()
    {
        pad.Triggers.Left = .7f;
        Frames(1);
        PlayerInput input = Player.GetInputManager();
        // GetTriggerValue reads the left trigger by default and the right one when passed false.
        Assert.Equal((.7f, 0f), (input.GetTriggerValue(), input.GetTriggerValue(false)));

        input.Vibrate(1, .5f, 100);
        Assert.Equal((1f, .5f), (GamePad.GetVibration(PlayerIndex.One, true), GamePad.GetVibration(PlayerIndex.One, false)));
        Frames(4);
        Assert.Equal(1f, GamePad.GetVibration(PlayerIndex.One, true));
        Frames(3);
        // The time of 100 runs out between 4 frames (0.08 s), when the motor is still on, and 7
        // frames (0.14 s), when it is off.
        Assert.Equal(0f, GamePad.GetVibration(PlayerIndex.One, true));

        input.Vibrate(1, 1, 1000);
        input.StopAllVibrations();
        Frames(1);
        // StopAllVibrations zeroes the motors by the next frame, well before the 1000 would run
        // out.
        Assert.Equal(0f, GamePad.GetVibration(PlayerIndex.One, false));
    }

    [Fact]
    public void TestshitMirrorsTheSelectedObject()
    {
        scene.eventSystem.SetSelectedGameObject(scene.menuButton.gameObject);
        Frames(1);

        // After one frame, the private field temp holds the object that the event system has
        // selected.
        Assert.Same(scene.menuButton.gameObject, Private<GameObject>(scene.eventSystem.GetComponent<testshit>(), "temp"));
    }

    [Fact]
    public void CooldownCountsDownOnTheGameClock()
    {
        Frames(1);
        Cooldown cooldown = new Cooldown(1);
        cooldown.Start();
        Frames(10);
        Assert.False(cooldown.IsOffCooldown());
        // Ten frames (0.2 s) leave 0.8 of the one-second cooldown.
        Assert.Equal(.8f, cooldown.GetTimeLeft(), 3);

        cooldown.SetTimeLeft(.5f);
        Assert.Equal(.5f, cooldown.GetTimeLeft(), 3);
        cooldown.SetTimeLeft(0);
        Assert.False(cooldown.IsOffCooldown());
        Frames(1);
        // Time left set to 0 counts as off cooldown only from the next frame, and after that
        // GetTimeLeft reads 0.
        Assert.True(cooldown.IsOffCooldown());
        Assert.Equal(0, cooldown.GetTimeLeft());
    }

    [Fact]
    public void BulletPiercesAsSavedAndEndsAtAWallOrItsLifetime()
    {
        Enemy[] row = { Spawn<Enemy>(scene.enemyPrefabs[0], 3, 0), Spawn<Enemy>(scene.enemyPrefabs[0], 6, 0), Spawn<Enemy>(scene.enemyPrefabs[0], 9, 0) };
        Frames(1);
        ProjectileBase.Piercing = 1;
        Shoot.SetRed();
        Shoot.Shoot();
        Frames(11);
        // With Piercing 1 the red bullet kills the enemy at 3, goes on to kill the one at 6 and
        // ends there, so the one at 9 survives.
        Assert.Equal(new[] { true, true, false }, row.Select(Hidden));
        Assert.Empty(Bullets());

        Player.transform.rotation = Quaternion.Euler(0, 0, 180);
        Shoot.Shoot();
        Frames(14);
        Assert.Single(Bullets());
        Frames(4);
        // Fired away from the enemies, the bullet lasts past 14 frames and is gone by 18.
        Assert.Empty(Bullets());

        GameScene.Set(scene.singleFire, "bulletLifetime", .1f);
        Shoot.Shoot();
        Frames(4);
        Assert.Single(Bullets());
        Frames(2);
        // A lifetime of 0.1 s is five frames, so the bullet is there after 4 frames and gone after
        // 6.
        Assert.Empty(Bullets());
    }

    [Fact]
    public void GrenadeBulletKillBurstsIntoFifteenBulletsOfRandomColours()
    {
        Enemy enemy = Spawn<Enemy>(scene.enemyPrefabs[1], 3, 0);
        Frames(31);
        Shoot.SetGreen();
        Shoot.currentGun = scene.grenadeFire;
        Shoot.Shoot();
        // Steps up to five frames and stops once the grenade bullet has hidden the enemy.
        for (int i = 0; i < 5 && !Hidden(enemy); i++)
        {
            Frames(1);
        }

        Assert.True(Hidden(enemy));
        ProjectileBase[] burst = Bullets();
        Assert.Equal(15, burst.Length);
        Assert.True(burst.Select(b => b.GetBulletColor()).Distinct().Count() > 1);
        // The burst holds 15 bullets of more than one colour, each of them set to explode when
        // destroyed.
        Assert.All(burst, b => Assert.True(b.explodeWhenDestroyed));
    }
}
