/*
 * Builds each scene in code when the host loads it. Register hands the two builders to EngineHost
 * under the scene names that Host, LevelManager and SceneManagement use. The small helpers wrap
 * the usual steps of making an object and giving it a renderer, box, sound, label or picture, and
 * Set writes fields by reflection where plain assignment can't reach them. Level1 makes the
 * prefabs first, then the camera, controller, HUD, player, end screen, enemies and props, and
 * passes references between them, so an object must exist before the fields that point to it are
 * filled.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The editor's part: MainMenu and Level1 laid out in code, with the inspector fields, names, tags
/// and prefabs that the scripts read. Sprites and clips are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Host loads "MainMenu" unless given a name, and the level and passage set up below load
    /// "Level1" and "MainMenu", so these strings must stay the same everywhere they appear.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("Level1", Level1);
    }

    // ---- helpers: what the inspector does ----

    static GameObject Make(string name, Vector3 localPosition, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        // SetParent with false keeps the local values, so the localPosition set next is measured
        // from the parent; for a root object it is the world position.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        // Activation comes last, after the tag and parent are set; objects passed active false
        // start hidden.
        go.SetActive(active);
        return go;
    }

    static GameObject Shown(string name, Vector3 localPosition, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject go = Make(name, localPosition, parent, tag, active);
        // Host.Screen prints only objects with an enabled Renderer, with their position, so Shown
        // marks what appears in the frame output; plain Make objects are only printed through a
        // Text, Image or sound.
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // Size is in local units; Collider.Box scales it by lossyScale and rotation into a world
        // box centred on the object.
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static AudioSource Sound(GameObject go, string clip, float seconds = 0.5f)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        // The source is only prepared: nothing plays until Play or PlayDelayed sets a start time,
        // and a non-looping clip is then listed by Host.Screen for its length in seconds, 0.5 by
        // default.
        source.clip = new AudioClip(clip, seconds);
        return source;
    }

    static Text Label(string name, GameObject parent, string text, bool enabled = true)
    {
        // The Text sits on its own child object with no renderer; Host.Screen prints any enabled
        // Text as "[name] text", so enabled false keeps a label out of the output.
        Text label = Make(name, Vector3.zero, parent).AddComponent<Text>();
        label.text = text;
        label.enabled = enabled;
        return label;
    }

    static Image Picture(string name, GameObject parent, string sprite, bool active = true)
    {
        // Host.Screen prints an Image only while it is enabled and has a sprite; the active flag
        // applies to the object, not the Image.
        Image image = Make(name, Vector3.zero, parent, "Untagged", active).AddComponent<Image>();
        image.sprite = new Sprite(sprite);
        return image;
    }

    /// <summary>Sets a serialized field, private ones included, as the inspector does.</summary>
    static void Set(object target, string field, object value)
    {
        // A name that doesn't match a declared field makes GetField return null and SetValue
        // throw, so the strings passed in must keep the field names exactly as spelt, such as
        // m_RunstepLenghten.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>A blank effect that removes itself.</summary>
    static GameObject Effect(string name, float seconds)
    {
        GameObject fx = EngineHost.MakePrefab(Shown(name, Vector3.zero));
        // Shown gives the effect a renderer, so each copy is listed on screen until its delay runs
        // out.
        fx.AddComponent<AutoDestroyAfterDelay>().m_DelayInSecond = seconds;
        return fx;
    }

    // ---- MainMenu ----

    static void MainMenu()
    {
        GameObject menu = Make("MainMenu", Vector3.zero);
        menu.AddComponent<MainMenu>().buttonSound = Sound(menu, "button");
        Label("Title", menu, "Main menu");

        LevelManager manager = Make("LevelManager", Vector3.zero).AddComponent<LevelManager>();
        // This level name must match a name given to EngineHost.RegisterScene in Register.
        manager.m_Levels = new List<LevelManager.Level> { new LevelManager.Level { m_LevelName = "Level1" } };

        GameObject button = Make("LevelButton", Vector3.zero);
        LevelButton levelButton = button.AddComponent<LevelButton>();
        levelButton.m_Label = Label("Label", button, "");
        levelButton.audioSource = Sound(button, "click");
        // The button uses the same clip its own source holds.
        levelButton.audioClip = levelButton.audioSource.clip;
        // Runs once the label and sounds are assigned on the button.
        levelButton.SetLevelInfo(manager.m_Levels[0]);

        GameObject exit = Make("ApplicationExit", Vector3.zero);
        exit.AddComponent<ApplicationExit>();
        Label("ExitLabel", exit, "Exit");
    }

    // ---- Level1 ----

    static void Level1()
    {
        // Worked numbers: the floor box is 140 wide centred at x 60, so it spans x -10 to 130,
        // ending exactly at the two walls, and its top is at y 0.
        GameObject floor = Shown("Floor", new Vector3(60, -0.5f, 0), null, "Floor");
        Box(floor, new Vector3(140, 1, 10), false);
        Box(Shown("WallLeft", new Vector3(-10, 10, 0), null, "Wall"), new Vector3(1, 20, 10), false);
        Box(Shown("WallRight", new Vector3(130, 10, 0), null, "Wall"), new Vector3(1, 20, 10), false);

        // Prefabs
        GameObject hitFX = Effect("HitFX", 0.5f);
        GameObject deadFX = Effect("DeadFX", 1f);

        GameObject sword = EngineHost.MakePrefab(Make("Sword", Vector3.zero));
        Box(sword, new Vector3(0.3f, 1.2f, 0.3f), true);
        // A kinematic Rigidbody ignores AddForceAtPosition, so forces never move the sword; its
        // trigger box still takes part in overlaps.
        sword.AddComponent<Rigidbody>().isKinematic = true;
        SwordMov swordMov = sword.AddComponent<SwordMov>();
        swordMov.m_Speed = 30;
        swordMov.visualContainer = Shown("SwordVisual", Vector3.zero, sword).transform;
        sword.AddComponent<SwordAttack>();
        sword.AddComponent<SwordDetection>().HitFX = hitFX;

        // Destination and ArrowPointer share MoveToMouse and differ only by m_Pointer and
        // maxDistancePlayer.
        GameObject destination = EngineHost.MakePrefab(Shown("Destination", Vector3.zero));
        destination.AddComponent<MoveToMouse>().maxDistancePlayer = 8;
        GameObject pointer = EngineHost.MakePrefab(Shown("ArrowPointer", Vector3.zero));
        MoveToMouse pointerMove = pointer.AddComponent<MoveToMouse>();
        pointerMove.m_Pointer = true;
        pointerMove.maxDistancePlayer = 1.5f;

        GameObject groundEffect = Effect("GroundEffect", 1f);
        // The two trigger children below are copied with the effect: StunWave stuns and Impact
        // deals 1 damage.
        groundEffect.AddComponent<AutoScaling>().m_ScaleEffect = new Vector3(6, 0, 0);
        GameObject wave = Make("StunWave", Vector3.zero, groundEffect);
        Box(wave, new Vector3(2, 1, 2), true);
        wave.AddComponent<ApplyStunOnTriggerEnter>().m_Stun = true;
        GameObject impact = Make("Impact", Vector3.zero, groundEffect);
        Box(impact, new Vector3(1, 1, 2), true);
        impact.AddComponent<ApplyStunOnTriggerEnter>().m_Damage = 1;

        GameObject arrow = EngineHost.MakePrefab(Shown("Arrow", Vector3.zero));
        Box(arrow, new Vector3(0.6f, 0.2f, 0.2f), true);
        arrow.AddComponent<ArrowMove>();
        arrow.AddComponent<BloodPool>();

        GameObject canvas = Make("Canvas", Vector3.zero);
        // instanceFloatingText.instance is set in Start, so this canvas must be in the scene
        // before any floating score text is made.
        canvas.AddComponent<instanceFloatingText>();
        GameObject scoreText = EngineHost.MakePrefab(Make("ScoreText", Vector3.zero));
        scoreText.AddComponent<Text>();
        scoreText.AddComponent<FloatingText>();

        // Camera
        GameObject cameraObject = Make("MainCamera", new Vector3(0, 0, -30), null, "MainCamera");
        cameraObject.AddComponent<Camera>();
        CameraTarget cameraTarget = cameraObject.AddComponent<CameraTarget>();

        // Game controller, music
        GameObject gameControllerObject = Make("GameController", Vector3.zero, null, "GameController");
        AudioSource intro = Sound(gameControllerObject, "music intro", 3f);
        // The intro starts at load and Host.Screen lists it for its 3 seconds; the looping source
        // below is only prepared and shows once something calls Play on it.
        intro.Play();
        Sound(gameControllerObject, "music loop", 60f).loop = true;
        Music music = gameControllerObject.AddComponent<Music>();
        music.m_PlayIntro = true;
        GameController gameController = gameControllerObject.AddComponent<GameController>();
        gameController.m_MeleeScore = 100;
        gameController.m_DistanceScore = 150;
        gameController.m_SlowScore = 200;
        gameController.m_MinuteMax = 2;
        gameController.m_MusicController = music;

        // HUD, pause menu and intro overlay
        GameObject hud = Make("HUD", Vector3.zero);
        hud.AddComponent<Animator>();
        HUDController hudController = hud.AddComponent<HUDController>();
        hudController.audioSource = Sound(hud, "click");
        hudController.audioClip = hudController.audioSource.clip;
        hudController.m_GameCont = gameController;
        // Both menus start inactive under the HUD; their labels are made now so scripts can switch
        // them on later.
        hudController.m_HUDMenu = Make("HUDMenu", Vector3.zero, hud, "Untagged", false);
        hudController.m_Time = Label("Time", hudController.m_HUDMenu, "");
        hudController.m_Score = Label("Score", hudController.m_HUDMenu, "");
        hudController.m_PauseMenu = Make("PauseMenu", Vector3.zero, hud, "Untagged", false);
        // The pause buttons are plain labels; a click reaches scripts through Host's call command,
        // which finds an object by name and sends it a message.
        foreach (string button in new[] { "Resume", "Controls", "Retry", "MainMenu" })
            Label(button + "Button", hudController.m_PauseMenu, button);
        hudController.controlImg = Picture("ControlsScreen", hud, "controls", false).gameObject;
        hudController.BackgrounIntro = Picture("IntroBackground", hud, "intro background").gameObject;
        hudController.TextIntro = Label("IntroText", hud, "The order threw you in its dungeon. Escape before the guards come back.").gameObject;
        hudController.TitreIntro = Label("IntroTitle", hud, "Level 1").gameObject;
        gameController.m_UI = hud;
        gameController.m_ActivateUiOnStart = true;

        GameObject introObject = Make("Intro", Vector3.zero);
        Animator introAnimator = introObject.AddComponent<Animator>();
        // Animator parameters must be declared here: SetBool on an undeclared name does nothing
        // and GetBool on it returns false.
        introAnimator.SetParameters("ExitAnimation");
        introAnimator.enabled = false;
        IntroAnimation introAnimation = introObject.AddComponent<IntroAnimation>();
        introAnimation.m_UiScript = hudController;
        introAnimation.m_Background = hudController.BackgrounIntro;
        introAnimation.m_Control = hudController.controlImg;
        introAnimation.m_ObjectToActivate.Add(hudController.m_HUDMenu);
        introAnimation.m_ObjectToDesactivate.Add(hudController.TextIntro);
        introAnimation.m_ObjectToDesactivate.Add(hudController.TitreIntro);

        // Player
        GameObject player = Make("Player", new Vector3(0, 1, 0), null, "Player");
        CharacterController controller = player.AddComponent<CharacterController>();
        Sound(player, "footstep");
        GameObject visual = Shown("PlayerVisual", Vector3.zero, player);
        GameObject swordOrigin = Make("SwordOrigin", new Vector3(0, 0.5f, 0), player);
        // With the player at (0, 1, 0), SwordOrigin is at (0, 1.5, 0) and ThrowPoint at (1, 1.5,
        // 0) in the world; the wall detector rides on ThrowPoint.
        GameObject throwPoint = Make("ThrowPoint", new Vector3(1, 0, 0), swordOrigin);
        GameObject invulnerableFX = Shown("InvulnerableFX", Vector3.zero, player, "Untagged", false);
        GameObject wallDetector = Make("WallDetector", Vector3.zero, throwPoint);
        Box(wallDetector, new Vector3(0.6f, 0.6f, 1), true);
        wallDetector.AddComponent<WallDetection>();
        Animator playerAnimator = Make("PlayerAnimator", Vector3.zero, player).AddComponent<Animator>();
        playerAnimator.SetParameters("CharacterJump", "Walking");
        GameObject groundingFX = Shown("GroundingFX", new Vector3(0, -1, 0), player, "Untagged", false);
        ParticleSystem teleportFX = Make("TeleportFX", Vector3.zero, player).AddComponent<ParticleSystem>();
        GameObject playerAudio = Make("PlayerAudio", Vector3.zero, player);

        SideViewController side = player.AddComponent<SideViewController>();
        // These fields are set by reflection because Set reaches private members as well as public
        // ones.
        Set(side, "m_WalkSpeed", 5f);
        Set(side, "m_RunSpeed", 10f);
        Set(side, "m_RunstepLenghten", 0.7f);
        Set(side, "m_JumpSpeed", 10f);
        Set(side, "m_StickToGroundForce", 10f);
        Set(side, "m_GravityMultiplier", 2f);
        Set(side, "m_StepInterval", 5f);
        Set(side, "m_AttObj", sword);
        Set(side, "m_OrigineSword", swordOrigin);
        Set(side, "m_PointOrigine", throwPoint);
        Set(side, "m_InvulnerableFX", invulnerableFX);
        Set(side, "m_PlayerVisual", visual.transform);
        Set(side, "m_DestiObject", destination);
        Set(side, "m_ArrowObject", pointer);
        Set(side, "m_TeleportNum", 2);
        Set(side, "m_HUDController", hudController);
        // footSound is a bare clip, not a source, unlike the jump, landing and scream sounds that
        // follow.
        side.footSound = new AudioClip("footstep", 0.3f);
        side.jump = Sound(playerAudio, "jump");
        side.landing = Sound(playerAudio, "landing");
        side.deadScream = Sound(playerAudio, "scream", 1f);

        TeleportController teleport = player.AddComponent<TeleportController>();
        teleport.m_TeleportFx = teleportFX;
        teleport.teleportSFX = Sound(playerAudio, "teleport");
        GroundAttack groundAttack = player.AddComponent<GroundAttack>();
        groundAttack.m_TransformToRotate = visual.transform;
        groundAttack.m_SpeedToRotate = 30;
        groundAttack.m_GroudningFX = groundingFX;
        groundAttack.m_GroundingAttackEffect = groundEffect;
        groundAttack.stun = Sound(playerAudio, "slam");
        groundAttack.groundAfterStun = Sound(playerAudio, "slam fall");
        // The camera target gets the player transform only here, since the player is made after
        // the camera.
        cameraTarget.m_TargetOffset = player.transform;

        GameObject cameraManagerObject = Make("CameraManager", Vector3.zero);
        CameraManager cameraManager = cameraManagerObject.AddComponent<CameraManager>();
        cameraManager.Camera = cameraObject;
        cameraManager.Player = player;
        // Only these four behaviours are listed for the pause.
        hudController.m_BehaviourToDisableInPause = new List<MonoBehaviour> { side, teleport, groundAttack, cameraManager };

        // End screen: FinNiveauScore is active from the start, ScreenDead hidden
        GameObject screenDead = Make("ScreenDead", Vector3.zero, null, "Untagged", false);
        // ScreenDead starts inactive and is handed to the player controller through the same
        // reflection setter.
        Set(side, "ScreenDead", screenDead);
        GameObject texts = Make("Texts", Vector3.zero, screenDead);
        Label("Sentence", texts, "");
        Label("ScoreEnemies", texts, "");
        Label("NumberEnemies", texts, "");
        Label("Time", texts, "Time bonus");
        Label("TimeDelay", texts, "");
        Label("ScoreTime", texts, "");
        Label("TotalScore", texts, "Total");
        Label("FinalScore", texts, "");
        GameObject buttons = Make("Buttons", Vector3.zero, screenDead);
        Label("Retry", buttons, "Retry");
        Label("Exit", buttons, "Exit");
        Image grade = Picture("Grade", screenDead, "grade");
        // The grade picture keeps its sprite but is disabled, so Host.Screen leaves it out until
        // it is enabled.
        grade.enabled = false;

        GameObject endScreen = Make("EndScreen", Vector3.zero);
        FinNiveauScore score = endScreen.AddComponent<FinNiveauScore>();
        score.nameLevel = "Level1";
        score.scoreScreen = screenDead;
        score.ScreenEnd = screenDead;
        score.textsScreen = texts;
        score.textButton = buttons;
        score.gameController = gameControllerObject;
        score.scoreIncrease = Sound(endScreen, "score tick");
        score.scoreFinalSound = Sound(endScreen, "score final");
        FinNiveauScore.ScoreBracket bracket = score.m_ScoreBracket;
        // The upper bounds climb from F to A: 2000, 3000, 3500, 4000, 4500.
        bracket.m_ValMaxF = 2000;
        bracket.m_ValMaxD = 3000;
        bracket.m_ValMaxC = 3500;
        bracket.m_ValMaxB = 4000;
        bracket.m_ValMaxA = 4500;
        bracket.m_SpriteContainer = grade.gameObject;
        bracket.m_SpriteS = new Sprite("S");
        bracket.m_SpriteA = new Sprite("A");
        bracket.m_SpriteB = new Sprite("B");
        bracket.m_SpriteC = new Sprite("C");
        bracket.m_SpriteD = new Sprite("D");
        bracket.m_SpriteF = new Sprite("F");

        // Enemies in a row to the right
        GameObject summoned = EngineHost.MakePrefab(Enemy("SummonedEnemy", new Vector3(0, 1, 0), EnemyAI.EnemyType.AttackMelee, "MeleeVisual", hitFX, deadFX, scoreText).gameObject);
        EnemyAI melee = Enemy("MeleeEnemy", new Vector3(6, 1, 0), EnemyAI.EnemyType.AttackMelee, "MeleeVisual", hitFX, deadFX, scoreText);
        melee.m_Definition.m_ActivationRange = 4;
        EnemyAI ranged = Enemy("RangedEnemy", new Vector3(24, 1, 0), EnemyAI.EnemyType.AttackRanged, "RangedVisual", hitFX, deadFX, scoreText);
        ranged.m_Definition.m_ActivationRange = 14;
        ranged.m_Definition.m_MinAttackRange = 4;
        ranged.m_Definition.m_MaxAttackRange = 10;
        ranged.m_Definition.m_RangeDelay = 1.5f;
        ranged.m_Definition.m_ProjectilePrefab = arrow;
        ranged.m_Definition.m_Origine = Make("Bow", new Vector3(0, 0.5f, 0), ranged.gameObject);
        EnemyAI slow = Enemy("SlowEnemy", new Vector3(34, 1, 0), EnemyAI.EnemyType.Slow, "SlowVisual", hitFX, deadFX, scoreText);
        // Overrides the speed of 3 given by Enemy: the agent moves speed × deltaTime toward its
        // destination each frame, so 1 unit per second here.
        slow.GetComponent<NavMeshAgent>().speed = 1;
        EnemyAI summoner = Enemy("Summoner", new Vector3(42, 1, 0), EnemyAI.EnemyType.AttackMelee, "MeleeVisual", hitFX, deadFX, scoreText);
        summoner.m_Summon.m_CanSummon = true;
        summoner.m_Summon.m_SummonPrefab = summoned;
        summoner.m_Summon.m_WaitBeforeSummon = 2;
        // Relative to the summoner at x 42, the two summon points are at world x 39 and 45.
        summoner.m_Summon.m_SummonList.Add(Make("SummonPoint1", new Vector3(-3, 0, 0), summoner.gameObject).transform);
        summoner.m_Summon.m_SummonList.Add(Make("SummonPoint2", new Vector3(3, 0, 0), summoner.gameObject).transform);
        summoner.m_Summon.invocationSound = Sound(summoner.gameObject, "summon");

        GameObject door = Shown("Door", new Vector3(47, 3, 0), null, "Wall");
        // The door box is 1 × 6 × 10 centred at (47, 3, 0), spanning y 0 to 6 across the floor,
        // with the keeper behind it at x 49.
        Box(door, new Vector3(1, 6, 10), false);
        // The keeper is built without the Enemy helper: it has a renderer and EnemyAI but no
        // collider, agent or sounds.
        EnemyAI keeper = Shown("DoorKeeper", new Vector3(49, 1, 0)).AddComponent<EnemyAI>();
        keeper.m_Definition.m_Type = EnemyAI.EnemyType.OpenDoor;
        keeper.m_OpenDoorSettings.m_EnemiesBeforeOpenDoor.Add(slow);
        keeper.m_OpenDoorSettings.m_EnemiesBeforeOpenDoor.Add(summoner);
        keeper.m_OpenDoorSettings.m_DoorToLight.Add(Shown("DoorLight", new Vector3(47, 7, 0), null, "Untagged", false));
        keeper.m_OpenDoorSettings.m_ObjectsToDisappearOnKill.Add(door);

        GameObject simple = Shown("SimpleEnemy", new Vector3(58, 1, 0), null, "Enemy");
        Box(simple, new Vector3(1, 2, 1), true);
        // A simpler enemy made with the Enemy component and a trigger box instead of EnemyAI.
        simple.AddComponent<Enemy>().m_Health = 2;

        // Hazards, props and exits
        Box(Shown("BloodPool", new Vector3(66, 0.1f, 0)), new Vector3(2, 0.2f, 2), true).gameObject.AddComponent<BloodPool>();

        GameObject prop = Make("Barrel", new Vector3(-5, 1, 0), null, "DesObject");
        Box(prop, new Vector3(1, 2, 1), false);
        // The barrel's Rigidbody is not kinematic, so AddForceAtPosition moves it by force ×
        // fixedDeltaTime, stopping against solid colliders.
        prop.AddComponent<Rigidbody>();
        prop.AddComponent<AudioSource>().clip = new AudioClip("barrel break", 1f);
        DestroyObject destroyObject = prop.AddComponent<DestroyObject>();
        destroyObject.life = 2;
        destroyObject.visual = Shown("BarrelVisual", Vector3.zero, prop);
        destroyObject.Explosion = Effect("Explosion", 1f);

        Box(Shown("Bars", new Vector3(0, 8, 0), null, "Barreau"), new Vector3(2, 2, 10), true);
        Box(Make("CameraZone", new Vector3(15, 2, 0)), new Vector3(6, 4, 10), true).gameObject.AddComponent<CameraOffset>().offset = new Vector3(0, 0, 40);

        GameObject exit = Shown("Exit", new Vector3(8, 9, 0), null, "GameController");
        // The exit box spans x 5 to 11 and y 7.5 to 10.5 and shows the result screen instead of
        // naming a scene.
        Box(exit, new Vector3(6, 3, 10), true);
        exit.AddComponent<SceneManagement>().TriggerResultScreen = true;
        GameObject passage = Shown("PassageToMenu", new Vector3(-6, 9, 0));
        Box(passage, new Vector3(3, 2, 10), true);
        // The passage box spans x -7.5 to -4.5 and y 8 to 10; its scene name must match one given
        // in Register.
        passage.AddComponent<SceneManagement>().newScene = "MainMenu";
    }

    /// <summary>
    /// Builds one standard enemy and returns its EnemyAI so the caller can tune the definition,
    /// range, summon settings or agent. The trigger capsule is a 1 × 2 × 1 box, so at y 1 it stands
    /// on the floor top; the visual child carries the hit box and the animator with its three
    /// parameters.
    /// </summary>
    static EnemyAI Enemy(string name, Vector3 position, EnemyAI.EnemyType type, string visualName, GameObject hitFX, GameObject deadFX, GameObject scoreText)
    {
        GameObject go = Make(name, position, null, "Enemy");
        go.AddComponent<CapsuleCollider>().isTrigger = true;
        go.AddComponent<NavMeshAgent>().speed = 3;
        GameObject visual = Shown(visualName, Vector3.zero, go);
        Box(visual, new Vector3(1, 2, 1), true);
        visual.AddComponent<Animator>().SetParameters("AttackMelee", "AttackRange", "Walking");
        EnemyAI ai = go.AddComponent<EnemyAI>();
        ai.m_Definition.m_Type = type;
        ai.FXSpawn = Make("FXSpawn", new Vector3(0, 1, 0), go);
        ai.HitFX = hitFX;
        ai.DeadFX = deadFX;
        ai.hitSound = Sound(go, "hit");
        ai.deadSound = Sound(go, "death", 1f);
        ai.temporaireScore = scoreText;
        // The stun effect starts inactive above the enemy's head.
        go.AddComponent<Stunable>().m_StunFX = Shown("StunFX", new Vector3(0, 1.5f, 0), go, "Untagged", false);
        return ai;
    }
}
