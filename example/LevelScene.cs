/*
 * Builds a level's objects in code and wires their fields before any component runs. Roots are
 * created inactive and listed, so Awake and OnEnable run only when Activate switches them on, in
 * list order: AdsManager, PlayerTarget, Indicators, Player, Canvas, GameController. Lay calls the
 * builders in an order where each reads fields set earlier: LayHud needs player and gun, LayGame
 * needs ui, weapons, player and gun, and LayLevel fills game.Totallevels. Templates hang under one
 * inactive holder that survives scene loads, and the level object stays outside the root list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The engine's part for a level scene: lays the objects inactive, as the scene file holds them,
/// with the fields the scene sets. Activate brings them to life, as a scene load does.
/// </summary>
public class LevelScene
{
    /// <summary>
    /// Only objects made through Root land here, and Activate walks this list in insertion order.
    /// </summary>
    public readonly List<GameObject> roots = new List<GameObject>();
    public GameObject prefabs;
    public AdsManager ads;
    public GameController game;
    public UIController ui;
    public LevelHandler level;
    public readonly List<Basic_AI> enemies = new List<Basic_AI>();
    public playercontroller player;
    public weaponselector weapons;
    public raycastfire gun;

    /// <summary>The country lookup's answer, on this machine.</summary>
    public static string CountryLookup => new Uri(Path.Combine(AppContext.BaseDirectory, "country.json")).AbsoluteUri;

    public LevelScene()
    {
        // The holder is inactive, so every template under it stays inactive in the hierarchy even
        // though Child leaves the template itself active.
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // Prefabs are assets: loading another scene leaves them.
        UnityEngine.Object.DontDestroyOnLoad(prefabs);
    }

    /// <summary>A scene root, inactive until Activate.</summary>
    public GameObject Root(string name, string tag = "Untagged")
    {
        // Unity rejects a tag not defined in the project, so every tag passed here must exist
        // there.
        GameObject go = new GameObject(name) { tag = tag };
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    public static GameObject Child(string name, GameObject parent, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        // Passing false keeps the local transform, so a new child sits at its parent's origin
        // until a position is set.
        go.transform.SetParent(parent.transform, false);
        // Even when active is true, a child under an inactive root or template stays dormant until
        // that ancestor is switched on.
        go.SetActive(active);
        return go;
    }

    public static Text Label(string name, GameObject parent, bool active = true) => Child(name, parent, active).AddComponent<Text>();

    public GameObject Prefab(string name) => Child(name, prefabs);

    public static AudioClip Clip(string name) => new AudioClip { name = name };

    public void Activate()
    {
        // SetActive(true) runs Awake and OnEnable at once, so components on earlier roots wake
        // before those on later ones.
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    /// <summary>The AdsManager kept across scenes, with its SaveData, DialogBox and Loading prefabs.</summary>
    public AdsManager LayAds()
    {
        // SaveData is added to this inactive root, so its Awake, which loops over achievements,
        // waits for Activate, by which time the array below is filled.
        GameObject go = Root("AdsManager");
        ads = go.AddComponent<AdsManager>();
        ads.admobAppId = "app";
        ads.admobBannerId = "banner";
        ads.onLoadingInterstitialId = "loading";
        ads.onHomeInterstitialId = "home";
        ads.onNextInterstitialId = "next";
        ads.onReplayInterstitialId = "replay";
        ads.onPauseInterstitialId = "pause";
        ads.onGameFailInterstitialId = "fail";
        ads.onGameCompleteInterstitialId = "complete";
        ads.onMoreGamesInterstitialId = "more";
        ads.onExitInterstitialId = "exit";
        ads.onSettingsInterstitialId = "settings";
        ads.admobRewardBasedVideoAdId = "video";
        // Four product ids, taken from Globals, that the ads component can sell.
        ads.skus = new[] { Globals.removeAds, Globals.cashpack4, Globals.cashpack5, Globals.cashpack6 };
        // A file URI for country.json in the application's base directory.
        ads.getCountryCodeAPI = CountryLookup;
        ads.saveData = go.AddComponent<SaveData>();
        // Eight entries, one per Belderix.Achievements.Type; casting the index gives the title,
        // e.g. 0 gives "GlassEye", the same name SaveData uses in its keys.
        ads.saveData.achievements = new Belderix.Achievements.ItemData[8];
        for (int i = 0; i < 8; i++)
            ads.saveData.achievements[i] = new Belderix.Achievements.ItemData { Title = ((Belderix.Achievements.Type)i).ToString(), max = 10, valueOfReward = 100 };

        // The popup is a template, and each part it toggles is a separate child so SetPopUpDetails
        // can hide it.
        GameObject dialog = Prefab("DialogBox");
        ads.DialogBox = dialog.AddComponent<DialogBox>();
        ads.DialogBox.headingText = Label("Heading", dialog);
        ads.DialogBox.positiveText = Label("Yes", dialog);
        ads.DialogBox.negativeButton = Child("No", dialog);
        // The No text sits on the No button's own object, so hiding the button hides the text too.
        ads.DialogBox.negativeText = ads.DialogBox.negativeButton.AddComponent<Text>();
        ads.DialogBox.instructionObject = Child("Instruction", dialog);
        ads.DialogBox.instructionText = ads.DialogBox.instructionObject.AddComponent<Text>();
        ads.DialogBox.imageObject = Child("Image", dialog);
        ads.DialogBox.popUpImage = ads.DialogBox.imageObject.AddComponent<Image>();
        ads.Loading = Prefab("Loading");
        ads.Loading.AddComponent<Loading>();
        return ads;
    }

    /// <summary>A level scene: the AdsManager, the HUD, the GameController, the player with its gun,
    /// and the LevelHandler of Globals.currentLevelNumber with one wave of enemies in front of the player.</summary>
    public static LevelScene Lay(int enemyCount)
    {
        // The ads root is laid first so it comes first in roots and wakes first on Activate.
        LevelScene scene = new LevelScene();
        scene.LayAds();
        scene.Root("PlayerTarget", "PlayerTarget").AddComponent<PlayerTarget>();
        scene.Root("Indicators").AddComponent<Greyman.OffScreenIndicator>();
        scene.LayPlayer();
        scene.LayHud();
        scene.LayGame();
        scene.LayLevel(enemyCount);
        return scene;
    }

    void LayPlayer()
    {
        GameObject go = Root("Player", "Player");
        go.AddComponent<CharacterController>();
        go.AddComponent<AudioSource>();
        // The face child gives the controller a transform at the player's origin.
        player = go.AddComponent<playercontroller>();
        player.faceTransform = Child("Face", go).transform;
        weapons = go.AddComponent<weaponselector>();
        // Seven slots, with weapons, WeaponNames, weaponsprites and ammo as parallel arrays
        // indexed by the same slot, matching the seven userWeapons in LayGame.
        weapons.weapons = new GameObject[7];
        weapons.WeaponNames = new[] { Globals.revolver, Globals.pulser, Globals.shotgun, Globals.m64c, Globals.thumper, Globals.pdr, Globals.sniper };
        weapons.weaponsprites = new Sprite[7];
        weapons.ammo = new int[7];
        for (int i = 0; i < 7; i++)
        {
            // Every weapon starts inactive, so no weapon shows until one is selected.
            weapons.weapons[i] = Child(weapons.WeaponNames[i], go, false);
            weapons.weaponsprites[i] = new Sprite { name = weapons.WeaponNames[i] };
        }
        // The player carries a single AudioSource, so GetComponent returns the one added above.
        go.AddComponent<PickupController>().audioSource = go.GetComponent<AudioSource>();

        // The camera is a child at the player's origin, so with no rotation it looks along +z,
        // where LayLevel places the enemies.
        GameObject camera = Child("FPSCamera", go, true, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        gun = camera.AddComponent<raycastfire>();
        // With autoFire the gun tries every frame; only a shot that meets an enemy sets the next
        // shot 0.2 s later, and each hit deals 25 within a range of 100, which reaches enemies
        // laid at z 10, 14, 18 for three enemies.
        gun.autoFire = true;
        gun.damage = 25;
        gun.fireRate = 0.2f;
        gun.range = 100;
    }

    void LayHud()
    {
        GameObject canvas = Root("Canvas");
        canvas.AddComponent<AudioSource>();
        canvas.AddComponent<AudioSource>();
        ui = canvas.AddComponent<UIController>();
        ui.playerController = player;
        ui.fireComponent = gun;
        ui.sound = new[] { Clip("fail"), Clip("complete") };
        ui.HUD = Child("HUD", canvas);
        // Every panel starts hidden, so the UI shows them as the game reaches each state.
        ui.noTouchPanel = Child("NoTouchPanel", canvas, false);
        ui.gameStartPanel = Child("StartPanel", canvas, false);
        ui.pausePanel = Child("PausePanel", canvas, false);
        ui.gameFailPanel = Child("FailPanel", canvas, false);
        ui.gameCompletePanel = Child("CompletePanel", canvas, false);
        ui.rewardCollected = Label("Reward", ui.gameCompletePanel);
        ui.pickButton = Child("PickButton", ui.HUD, false);
        ui.enemyKilledUI = Child("EnemyKilled", ui.HUD, false);
        ui.killedEnemies = Label("Killed", ui.enemyKilledUI);
        ui.totalEnemies = Label("Total", ui.enemyKilledUI);
        ui.totalEnemiesTxt = Label("TotalEnemies", ui.HUD);
        ui.headShotEffect = Child("HeadShot", ui.HUD, false);
        ui.autoFireBtn = Child("AutoFire", ui.HUD).AddComponent<Button>();
        // The added Image becomes the button's target graphic.
        ui.autoFireBtn.image = ui.autoFireBtn.gameObject.AddComponent<Image>();
        ui.zoomBtn = Child("Zoom", ui.HUD).AddComponent<Button>();
        ui.zoomBtn.image = ui.zoomBtn.gameObject.AddComponent<Image>();
        ui.fireBtn = Child("Fire", ui.HUD, false);
        ui.AchievementBtn = Child("Achievement", ui.HUD, false);
        ui.AchievementText = Label("AchievementText", ui.AchievementBtn);
        ui.WeaponTextObj = Label("WeaponName", ui.HUD, false).gameObject;
        ui.flagsText = Label("Flags", ui.HUD);
        ui.healthRefilledText = Child("HealthRefilled", ui.HUD, false);
        ui.bossMessage = Child("BossMessage", ui.HUD, false);
        ui.bossUI = Child("BossUI", canvas, false);
        ui.noVideoEffect = Child("NoVideo", canvas, false);
        ui.Tutorial = Child("Tutorial", canvas, false);
        ui.fadeImg = Child("Fade", canvas);
        // The fade image starts fully transparent.
        ui.fadeImg.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        // Both fade controllers start disabled, because FadeOutController starts its fade in
        // OnEnable and would run as soon as the canvas is activated.
        ui.fadeImg.AddComponent<FadeInController>().enabled = false;
        ui.fadeImg.AddComponent<FadeOutController>().enabled = false;
        // Ten name and kill slots for the rankings.
        ui.EnemyNames = new string[10];
        ui.EnemyKills = new int[10];
        ui.Flags = new[] { new Sprite { name = "flag" } };
        ui.ParentObj = Child("Rankings", ui.gameCompletePanel);
        // The row is a template under the inactive holder, and its labels are wired to a Rankings
        // component.
        GameObject row = Prefab("RankingRow");
        Rankings rankings = row.AddComponent<Rankings>();
        rankings.num = Label("Num", row);
        rankings.name = Label("Name", row);
        rankings.kills = Label("Kills", row);
        rankings.reward = Label("Reward", row);
        rankings.flag = Child("Flag", row).AddComponent<Image>();
        ui.RankingRow = row;
    }

    void LayGame()
    {
        // Runs after LayPlayer and LayHud, whose fields it copies.
        GameObject go = Root("GameController");
        go.AddComponent<AudioSource>();
        game = go.AddComponent<GameController>();
        game.uiController = ui;
        game.weaponSelector = weapons;
        game.fpsMain = player.transform;
        game.fpsPlayer = player;
        // This is the camera object that carries the gun.
        game.fpsCamera = gun.gameObject;
        game.userWeapons = new int[7];
        game.sounds = new[] { Clip("dead") };
        game.bossAlert = Clip("bossAlert");
        // Both popups go on the canvas and start hidden.
        game.healthPopup = Child("HealthPopup", ui.gameObject, false);
        game.noCashEffect = Child("NoCash", ui.gameObject, false);
    }

    /// <summary>The LevelHandler for Globals.currentLevelNumber stays inactive until GameController.SetLevel.</summary>
    void LayLevel(int enemyCount)
    {
        // Made without Root, so it is not in roots and Activate leaves it inactive.
        GameObject go = new GameObject("Level_" + Globals.currentLevelNumber);
        go.SetActive(false);
        level = go.AddComponent<LevelHandler>();
        level.totalEnemies = enemyCount;
        level.WavesIndex = new[] { enemyCount };
        // The single wave is inactive, so its enemies stay dormant while the wave is off.
        level.EnemyWaves = new[] { Child("Wave", go, false) };
        // Pads the list with currentLevelNumber - 1 null entries so this level sits at index
        // currentLevelNumber - 1, e.g. level 3 gives [null, null, level]; a level number below 1
        // asks for a negative array size and throws.
        game.Totallevels = new List<LevelHandler>(new LevelHandler[Globals.currentLevelNumber - 1]) { level };

        // The bullet, death particles and ragdoll are shared templates that every enemy
        // references.
        GameObject bullet = Prefab("Bullet");
        bullet.AddComponent<EffectSettings>();
        Child("Damage", bullet).AddComponent<DamagePlayer>();
        GameObject particles = Prefab("DeadParticles");
        GameObject ragdoll = Prefab("Ragdoll");
        Child("mixamorig:Spine", ragdoll).AddComponent<Rigidbody>();
        // Enemies stand 4 units apart along +z from 10, e.g. three enemies at z 10, 14 and 18,
        // each on the camera's line.
        for (int i = 0; i < enemyCount; i++)
            enemies.Add(LayEnemy(level.EnemyWaves[0], new Vector3(0, 0, 10 + 4 * i), bullet, particles, ragdoll));
    }

    /// <summary>A Basic_AI on the line of the player's sight, patrolling between two waypoints on it.</summary>
    public Basic_AI LayEnemy(GameObject wave, Vector3 position, GameObject bullet, GameObject particles, GameObject ragdoll)
    {
        // The enemy is active itself but dormant under the inactive wave.
        GameObject go = Child("Enemy", wave, true, "Enemy");
        // This sets the world position, and since the level and wave sit at the origin, the world
        // and local values match here.
        go.transform.position = position;
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        go.AddComponent<AudioSource>();
        go.AddComponent<CapsuleCollider>();
        Basic_AI enemy = go.AddComponent<Basic_AI>();
        enemy.name = "Enemy";
        enemy.health = 50;
        enemy.damageToPlayer = 5;
        enemy.runningSpeed = 4;
        enemy.walkingSpeed = 2;
        enemy.fireRate = 1;
        enemy.changePositionRate = 3;
        enemy.bossEscapeRate = 10;
        enemy.destroyTime = 5;
        // The waypoints are children of the wave, not the enemy, so they stay put while the enemy
        // moves.
        enemy.Waypoints = new[] { Child("Waypoint", wave).transform, Child("Waypoint", wave).transform };
        enemy.Waypoints[0].position = position;
        // Two points one unit apart along z, e.g. z 10 and 11 for the first enemy.
        enemy.Waypoints[1].position = position + new Vector3(0, 0, 1);
        enemy.eyePoint = Child("Eye", go).transform;
        enemy.muzzle = Child("Muzzle", go);
        enemy.muzzle.transform.localPosition = new Vector3(0.3f, 0, -0.6f);
        enemy.enemyGun = Child("Gun", go);
        enemy.enemyGun.transform.localPosition = new Vector3(0.8f, 0, 0);
        enemy.bullet = bullet;
        enemy.deadParticles = particles;
        enemy.deadReplacement = ragdoll;
        // The "Head" tag makes raycastfire count a hit on this collider as a headshot, and
        // GetComponentInParent finds the enemy's Basic_AI from it.
        GameObject head = Child("Head", go, true, "Head");
        head.transform.localPosition = new Vector3(0, 1.6f, 0);
        // The sphere spans about 1.35 to 1.85 up, above the camera ray at height 0, which meets
        // the body collider instead.
        head.AddComponent<SphereCollider>().radius = 0.25f;
        return enemy;
    }
}
