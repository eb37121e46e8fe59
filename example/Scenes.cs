// The engine's part of the game: each scene and prefab that src/ names, built in code from src/'s
// scripts with inspector values set as a designer would. The art is blank placeholder sprites.
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// A character's index here is its characterType: LevelManager picks
    /// playerPrefabNames[characterType] from this same array, and choose button i calls BtnPlay(i),
    /// so BtnPlayerScientist gives 1.
    /// </summary>
    public static readonly string[] PlayerCharacters = { "PlayerSoldier", "PlayerScientist" };
    /// <summary>
    /// Gives weaponSprites and muzzleFlashs five sprites each, in this order from Disarmed to
    /// BouncingBall.
    /// </summary>
    static readonly string[] WeaponNames = { "Disarmed", "Revolver", "MachineGun", "Bazooka", "BouncingBall" };

    /// <summary>mobile and survival are GameManager's isMobileVersion and modeType of 1.</summary>
    public static void Register(bool mobile, bool survival)
    {
        // Prefabs are registered before any scene, so each scene builder can already load them.
        RegisterPrefabs();
        Engine.RegisterScene("SceneEarlyAccess", () =>
        {
            MainCamera("Main Camera");
            GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
            gameManager.isMobileVersion = mobile;
            gameManager.modeType = survival ? 1 : 0;
            GameObject audio = Make("AudioManager");
            audio.AddComponent<AudioSource>();
            AudioManager audioManager = audio.AddComponent<AudioManager>();
            // GetFields with no flags lists public instance fields, so every AudioClip field gets
            // a clip named after the field, including one added later, and no sound method plays a
            // null clip.
            foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
                field.SetValue(audioManager, new AudioClip(field.Name));
            GameObject inControl = Make("InControl");
            inControl.AddComponent<InControlManager>();
            Make("SceneEarlyAccess").AddComponent<SceneEarlyAccess>().inControl = inControl;
        });
        Engine.RegisterScene("MainMenu", () =>
        {
            MainCamera("Main Camera");
            SceneLevel01 sceneLevel01 = Make("SceneLevel01").AddComponent<SceneLevel01>();
            // The main menu holds only this button, with sounds, at the scene root.
            MakeButton("BtnGreenlight", null, sceneLevel01.BtnGreenlight, true);
        });
        Engine.RegisterScene("SceneJoinGame", () =>
        {
            MainCamera("Main Camera");
            Make("SceneJoinGame").AddComponent<SceneJoinGame>();
        });
        Engine.RegisterScene("SceneChooseCharacters", () =>
        {
            MainCamera("Main Camera");
            SceneChooseCharacters choose = Make("SceneChooseCharacters").AddComponent<SceneChooseCharacters>();
            // Select's index gives each lambda its own i, so the buttons call BtnPlay(0) and
            // BtnPlay(1); BtnBack comes last, making three navigation buttons.
            choose.buttonsNavigation = PlayerCharacters
                .Select((character, i) => MakeButton("Btn" + character, null, () => choose.BtnPlay(i), true))
                .Concat(new[] { MakeButton("BtnBack", null, choose.BtnBack, true) }).ToArray();
        });
        Engine.RegisterScene("LevelMain", BuildLevel);
    }

    static void BuildLevel()
    {
        // The follow camera is an ordinary main camera, tagged MainCamera and set back to z -10,
        // that also carries CameraFollow.
        Camera camera = MainCamera("CameraFollow");
        CameraFollow cameraFollow = camera.gameObject.AddComponent<CameraFollow>();
        cameraFollow.shakeAmountDeadEnemy = 0.3f;
        cameraFollow.shakeAmountExplosion = 0.3f;
        cameraFollow.shakeAmountBulletRevolver = 0.05f;
        cameraFollow.shakeAmountBulletMachineGun = 0.05f;
        // A bazooka shot shakes four times as much as a revolver or machine-gun shot.
        cameraFollow.shakeAmountBulletBazooka = 0.2f;

        LevelManager levelManager = Make("LevelManager").AddComponent<LevelManager>();
        // Sharing PlayerCharacters keeps the character chosen on the menu and the prefab spawned
        // in the level in the same order.
        levelManager.playerPrefabNames = PlayerCharacters;
        // LevelManager.Start hides this canvas, and SetLevelCompleted shows it again.
        levelManager.canvasLevelCompleted = Make("CanvasLevelCompleted");
        levelManager.canvasLevelCompleted.AddComponent<Text>().text = "LEVEL COMPLETED";
        // Survival mode draws its random enemies from these three names, each registered as a
        // prefab in RegisterPrefabs.
        Make("LevelManagerSurvival").AddComponent<LevelManagerSurvival>().enemyPrefabNames = new[] { "EnemyAlienGround", "EnemyOctopus", "EnemyWorm" };
        GameObject enemyManager = Make("EnemyManager");
        enemyManager.AddComponent<PhotonView>();
        enemyManager.AddComponent<EnemyManager>();
        // Forty tiles are asked for, and each TileGround prefab is a 4 by 4 sprite.
        Make("MapIsland").AddComponent<MapIsland>().numberOfGroundTilesToSpawn = 40;

        MenuManager menuManager = Make("MenuManager").AddComponent<MenuManager>();
        menuManager.canvasMenu = Make("CanvasMenu");
        Transform menu = menuManager.canvasMenu.transform;
        // The pause menu buttons sit under CanvasMenu and have no BtnFX, so they play no button
        // sounds.
        menuManager.buttonsNavigation = new[] {
            MakeButton("BtnContinue", menu, menuManager.BtnContinue, false),
            MakeButton("BtnMainMenu", menu, menuManager.BtnMainMenu, false),
            MakeButton("BtnQuit", menu, menuManager.BtnQuit, false) };

        Make("HudHealthPadImage0").AddComponent<Image>();
        Make("HudHealthText0").AddComponent<Text>();
        Make("HudWeaponPadImage0").AddComponent<Image>();
        Make("HudAmmoText0").AddComponent<Text>();
        Make("CanvasText");
        Make("FlashingObject").AddComponent<FlashingObject>();
        // Each pool gets the registered effect prefab through Prefab.
        Make("PoolExplosion").AddComponent<PoolExplosion>().pooledObject = Prefab("Explosion");
        Make("PoolShootImpact").AddComponent<PoolShootImpact>().pooledObject = Prefab("ShootImpact");
        Make("PoolGhostingSprite").AddComponent<PoolGhostingSprite>().pooledObject = Prefab("GhostingSprite");

        // The six enemies stand in mirrored pairs at x and -x, and they are built directly, not
        // through the registered enemy prefabs.
        Enemy("EnemyAlienGround", new Vector3(4, 3, 0));
        Enemy("EnemyAlienGround", new Vector3(-4, 3, 0));
        Enemy("EnemyOctopus", new Vector3(6, -1, 0));
        Enemy("EnemyOctopus", new Vector3(-6, -1, 0));
        Enemy("EnemyWorm", new Vector3(3, 4.5f, 0));
        Enemy("EnemyWorm", new Vector3(-3, 4.5f, 0));
        // This places two crates, at (-3, -4) and (3, -4). With maxHP 2 they break sooner than the
        // enemies, whose maxHP is 3.
        foreach (float x in new[] { -3f, 3f })
        {
            GameObject obstacle = Make("Obstacle", null, new Vector3(x, -4, 0));
            Sprite(obstacle, "Crate", 1, 1);
            obstacle.AddComponent<BoxCollider2D>().isTrigger = true;
            obstacle.AddComponent<EnemyHealth>().maxHP = 2;
            obstacle.AddComponent<Obstacle>().canBeDestroyed = true;
        }
        // Each pickup is built at the origin and moved afterwards; the ammo amounts match the
        // registered pickup prefabs.
        Pickup("PickupWeaponMachineGun", PlayerWeapon.WeaponType.MachineGun, 60).transform.position = new Vector3(0, -2, 0);
        Pickup("PickupWeaponBazooka", PlayerWeapon.WeaponType.Bazooka, 5).transform.position = new Vector3(-2.5f, -2, 0);
        Pickup("PickupWeaponBouncingBall", PlayerWeapon.WeaponType.BouncingBall, 10).transform.position = new Vector3(2.5f, -2, 0);
    }

    static void RegisterPrefabs()
    {
        // The root carries PlayerCrosshairGO, and its child PlayerCrosshair carries the sprite.
        Engine.RegisterPrefab("Crosshair", () =>
        {
            GameObject root = Make("Crosshair");
            root.AddComponent<PlayerCrosshairGO>();
            GameObject crosshair = Make("PlayerCrosshair", root.transform);
            Sprite(crosshair, "Crosshair", 0.3f, 0.3f);
            crosshair.AddComponent<PlayerCrosshair>();
            return root;
        });
        foreach (string character in PlayerCharacters)
            Engine.RegisterPrefab(character, () => Player(character));
        // Each entry holds a bullet name, a weapon type and a damage: the bazooka bullet deals 3
        // and the others 1. The prefab name ends in Level01, as in BulletBazookaLevel01, while the
        // object it builds is named BulletBazooka.
        foreach (var bullet in new[] { ("Revolver", PlayerWeapon.WeaponType.Revolver, 1), ("MachineGun", PlayerWeapon.WeaponType.MachineGun, 1),
            ("Bazooka", PlayerWeapon.WeaponType.Bazooka, 3), ("BouncingBall", PlayerWeapon.WeaponType.BouncingBall, 1) })
            Engine.RegisterPrefab("Bullet" + bullet.Item1 + "Level01", () =>
            {
                GameObject go = Make("Bullet" + bullet.Item1);
                go.tag = "Bullet";
                Sprite(go, "Bullet" + bullet.Item1, 0.2f, 0.2f);
                go.AddComponent<Rigidbody2D>();
                Trigger(go, 0.1f);
                Bullet b = go.AddComponent<Bullet>();
                b.weaponType = bullet.Item2;
                b.damage = bullet.Item3;
                return go;
            });
        // The revolver pickup exists only as a prefab, with 12 rounds; the other three are also
        // placed in LevelMain.
        Engine.RegisterPrefab("PickupWeaponRevolver", () => Pickup("PickupWeaponRevolver", PlayerWeapon.WeaponType.Revolver, 12));
        Engine.RegisterPrefab("PickupWeaponMachineGun", () => Pickup("PickupWeaponMachineGun", PlayerWeapon.WeaponType.MachineGun, 60));
        Engine.RegisterPrefab("PickupWeaponBazooka", () => Pickup("PickupWeaponBazooka", PlayerWeapon.WeaponType.Bazooka, 5));
        Engine.RegisterPrefab("PickupWeaponBouncingBall", () => Pickup("PickupWeaponBouncingBall", PlayerWeapon.WeaponType.BouncingBall, 10));
        Engine.RegisterPrefab("TileGround", () => { GameObject go = Make("TileGround"); Sprite(go, "TileGround", 4, 4); return go; });
        Engine.RegisterPrefab("PointLightFollow", () =>
        {
            GameObject go = Make("PointLightFollow");
            go.AddComponent<Light>();
            go.AddComponent<PointLightFollow>();
            return go;
        });
        // Name text floats 0.6 above its target, and health text 0.6 below it.
        Engine.RegisterPrefab("PlayerNameFollow", () => FloatingText("PlayerNameFollow", 0.6f));
        Engine.RegisterPrefab("PlayerHealthFollow", () => FloatingText("PlayerHealthFollow", -0.6f));
        // Only the PC text names a key to press.
        Engine.RegisterPrefab("CanvasGameOverPC", () => { GameObject go = Make("CanvasGameOverPC"); go.AddComponent<Text>().text = "GAME OVER - press X"; return go; });
        Engine.RegisterPrefab("CanvasGameOverMobile", () => { GameObject go = Make("CanvasGameOverMobile"); go.AddComponent<Text>().text = "GAME OVER"; return go; });
        Engine.RegisterPrefab("Joystick", () =>
        {
            GameObject go = Make("Joystick");
            TouchController touchController = go.AddComponent<TouchController>();
            // There are two sticks and six zones. Program's stick command takes index 0 or 1 and
            // tap takes 0 to 5; any other index throws.
            touchController.sticks = new[] { new TouchStick(), new TouchStick() };
            touchController.zones = Enumerable.Range(0, 6).Select(i => new TouchZone()).ToArray();
            return go;
        });
        Engine.RegisterPrefab("ExplosionPointLight", () =>
        {
            GameObject go = Make("ExplosionPointLight");
            go.AddComponent<Light>();
            go.AddComponent<ExplosionPointLight>();
            return go;
        });
        Engine.RegisterPrefab("ExplosionParticleSystem", () =>
        {
            GameObject go = Make("ExplosionParticleSystem");
            go.AddComponent<ParticleSystem>();
            go.AddComponent<Renderer>();
            ParticleSortLayer sortLayer = go.AddComponent<ParticleSortLayer>();
            sortLayer.sortingLayerName = "Effects";
            // Particles draw on the Effects layer at order 10.
            sortLayer.sortingOrder = 10;
            return go;
        });
        // Each effect is just a 1 by 1 sprite named after it.
        foreach (string effect in new[] { "BloodGreen", "Explosion", "ShootImpact", "GhostingSprite" })
            Engine.RegisterPrefab(effect, () => { GameObject go = Make(effect); Sprite(go, effect, 1, 1); return go; });
        // A registered enemy is built at the origin, and whoever instantiates it places it.
        foreach (string enemy in new[] { "EnemyAlienGround", "EnemyOctopus", "EnemyWorm" })
            Engine.RegisterPrefab(enemy, () => Enemy(enemy, Vector3.zero));
    }

    static GameObject Player(string character)
    {
        GameObject root = Make(character);
        // Players are tagged Player and put on layer 8.
        root.tag = "Player";
        root.layer = 8;
        root.AddComponent<PhotonView>();
        root.AddComponent<Rigidbody2D>();
        Trigger(root, 0.4f);
        Sprite(root, character, 0.64f, 0.64f);
        root.AddComponent<Animator>();
        PlayerController player = root.AddComponent<PlayerController>();
        // The health pad art is named after the character, such as PlayerSoldierHealthPad.
        player.healthPadImage = new Sprite(character + "HealthPad", 1, 1);
        player.CrosshairPrefab = Prefab("Crosshair");

        // The weapon sits 0.2 above the player. Along its local x, the muzzle flash is at 1 and
        // the head is just past it, at 1.1.
        GameObject weaponGO = Make("Weapon", root.transform, new Vector3(0, 0.2f, 0));
        weaponGO.AddComponent<PhotonView>();
        PlayerWeapon weapon = weaponGO.AddComponent<PlayerWeapon>();
        // Every character starts with a level 1 revolver and 30 rounds.
        weapon.weaponType = PlayerWeapon.WeaponType.Revolver;
        weapon.weaponName = "Revolver";
        weapon.powerUpLevel = 1;
        weapon.currentAmmo = 30;
        weapon.weaponSpriteGO = Make("WeaponSprite", weaponGO.transform, new Vector3(-0.1f, 0, 0));
        weapon.weaponSprite = Sprite(weapon.weaponSpriteGO, "Revolver", 0.5f, 0.25f);
        weapon.muzzleFlash = Sprite(Make("MuzzleFlash", weaponGO.transform, new Vector3(1, 0, 0)), "MuzzleFlashRevolver", 0.3f, 0.3f);
        weapon.weaponHead = Make("WeaponHead", weaponGO.transform, new Vector3(1.1f, 0, 0)).transform;
        weapon.weaponSprites = WeaponNames.Select(n => new Sprite(n, 0.5f, 0.25f)).ToArray();
        weapon.muzzleFlashs = WeaponNames.Select(n => new Sprite("MuzzleFlash" + n, 0.3f, 0.3f)).ToArray();
        // The player and its weapon are linked both ways here.
        weapon.playerController = player;
        player.playerWeapon = weapon;
        return root;
    }

    static GameObject Enemy(string kind, Vector3 position)
    {
        GameObject go = Make(kind, null, position);
        Sprite(go, kind, 0.8f, 0.8f);
        // Enemies get drag 2 and pickups drag 5, so a pushed pickup slows sooner.
        go.AddComponent<Rigidbody2D>().drag = 2;
        Trigger(go, 0.4f);
        go.AddComponent<Animator>();
        go.AddComponent<PhotonView>();
        go.AddComponent<EnemyHealth>().maxHP = 3;
        // The EnemyCollider child goes to whichever enemy script is added; any kind other than
        // EnemyAlienGround and EnemyOctopus gets EnemyWorm.
        GameObject body = Make("EnemyCollider", go.transform);
        if (kind == "EnemyAlienGround")
        {
            // Only the ground alien gets GhostingEffect, which draws its ghosts from
            // PoolGhostingSprite.
            go.AddComponent<GhostingEffect>();
            go.AddComponent<EnemyAlienGround>().enemyCollider = body;
        }
        else if (kind == "EnemyOctopus") go.AddComponent<EnemyOctopus>().enemyCollider = body;
        else go.AddComponent<EnemyWorm>().enemyCollider = body;
        return go;
    }

    static GameObject Pickup(string name, PlayerWeapon.WeaponType weaponType, int ammo)
    {
        GameObject go = Make(name);
        Sprite(go, name, 0.6f, 0.3f);
        go.AddComponent<Rigidbody2D>().drag = 5;
        Trigger(go, 0.5f);
        PickupWeapon pickup = go.AddComponent<PickupWeapon>();
        pickup.weaponType = weaponType;
        pickup.currentAmmoAmount = ammo;
        // A KeyCodeE sprite floats 0.5 above the pickup and is handed to PickupWeapon.
        pickup.keyCodeE = Sprite(Make("KeyCodeE", go.transform, new Vector3(0, 0.5f, 0)), "KeyCodeE", 0.3f, 0.3f);
        return go;
    }

    static GameObject FloatingText(string name, float offsetY)
    {
        GameObject go = Make(name);
        go.AddComponent<Text>();
        go.AddComponent<PlayerTextFollow>().offsetY = offsetY;
        return go;
    }

    static Camera MainCamera(string name)
    {
        // Cameras stand at z -10, ten units back from the sprites at z 0.
        GameObject go = Make(name, null, new Vector3(0, 0, -10));
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    /// <summary>With BtnFX, pointer enter and click play the button sounds.</summary>
    static Button MakeButton(string name, Transform parent, UnityAction click, bool withFX)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Text>().text = name;
        Button button = go.AddComponent<Button>();
        // The game's handler is added first, so on a click it runs before BtnFX's sound, since
        // UnityEvent calls listeners in the order they were added.
        button.onClick.AddListener(click);
        if (withFX)
        {
            BtnFX btnFX = go.AddComponent<BtnFX>();
            button.onClick.AddListener(btnFX.BtnClick);
            // The hover sound comes from pointer enter, which Program's click sends before the
            // click.
            go.AddComponent<EventTrigger>().pointerEnter.AddListener(btnFX.BtnHover);
        }
        return button;
    }

    static GameObject Make(string name, Transform parent = null, Vector3 localPosition = default(Vector3))
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so the offset is measured from the parent; with
        // no parent it is a world position.
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    static SpriteRenderer Sprite(GameObject go, string art, float width, float height)
    {
        // Each call adds a new SpriteRenderer, so it is called at most once per object.
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(art, width, height);
        return renderer;
    }

    static void Trigger(GameObject go, float radius)
    {
        // Every collider made here is a trigger, so these objects meet through trigger events.
        CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = radius;
    }

    /// <summary>
    /// The cast gives null when the load gives null, and it throws when the loaded object is not a
    /// GameObject.
    /// </summary>
    static GameObject Prefab(string name) { return (GameObject)Resources.Load(name); }
}
