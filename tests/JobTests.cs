/*
 * Plays the example game's scenes through the test host and checks one gameplay job per test
 * against scene objects, component fields and the printed screen. Each test starts from Game.Load
 * or Game.Level, which reset time scale, the quit flag and input before loading a scene. The test
 * then drives the scene with Play's input lines and named "call" lines. The tests share static
 * engine state, such as the running scene, Time.timeScale, LevelManager.Instance and
 * GameController.instance, so the assembly turns off parallel test runs. Private fields are read
 * by reflection through Field.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;
using static Game;

/// <summary>One test a job of ../shared/JOBS.md, played through the example's scenes.</summary>
public class JobTests
{
    static SideViewController Player() { return Get<SideViewController>("Player"); }

    /// <summary>
    /// Steps one frame at a time and returns how many steps it took until the printed screen
    /// contains the text, counting the step that showed it: text first seen on the third step gives
    /// 3. It stops at 500, so a result of 500 can also mean the text never appeared. Each call
    /// counts from where the previous step left off.
    /// </summary>
    static int FramesUntil(string shown)
    {
        int frames = 1;
        while (!Play("1").Contains(shown) && frames < 500) frames++;
        return frames;
    }

    /// <summary>Throws the sword at a world point, holds it there, then lets it come back.</summary>
    static void Throw(float x, float y) { Play("20 Fire1 " + Aim(x, y), "60"); }

    [Fact]
    public void J1_MainMenu()
    {
        // The cursor is hidden before the load so that the later check shows the menu scene itself
        // turns it on.
        Cursor.visible = false;
        Load("MainMenu");
        Play("1");
        Assert.True(Cursor.visible);
        Play("call MainMenu PlayLevel Level1");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        // Right after PlayLevel the new level runs at a time scale of 0.1, and one frame later the
        // scale is back to 1.
        Assert.Equal(0.1f, Time.timeScale);
        Play("1");
        Assert.Equal(1f, Time.timeScale);

        Load("MainMenu");
        // A time scale other than 1 is set first, so the assertion shows that GoBackToMainMenu
        // restores it.
        Time.timeScale = 0.5f;
        Assert.Contains("[Title] Main menu", Play("call MainMenu GoBackToMainMenu", "1"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J2_Quit()
    {
        Load("MainMenu");
        Play("1 Escape");
        Assert.True(Application.quitRequested);
        // Load clears Application.quitRequested, so the second check depends only on the exit
        // button's call.
        Load("MainMenu");
        Play("call ApplicationExit onClickExit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void J3_LevelListAndButton()
    {
        Load("MainMenu");
        Assert.Contains("[Label] Level1", Play("1"));
        LevelManager first = LevelManager.Instance;
        // The button's own scene field is set to a name that does not exist, so reaching Level1
        // shows that the scene comes from the argument of the OnClick call.
        Get<LevelButton>("LevelButton").m_SceneName = "Unknown";
        Play("call LevelButton OnClick Level1");
        Assert.True(Get<AudioSource>("LevelButton").isPlaying);
        // The click sound plays first, and the scene is still MainMenu after 23 frames but is
        // Level1 two frames later.
        Play("23");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Play("2");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.True(first);
        Assert.Equal("Level1", first.m_Levels[0].m_LevelName);

        // Console output is captured to read the "Multiple LevelManager" log on the way back to
        // MainMenu. Standard output is restored right after, with AutoFlush, so later tests still
        // print.
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        Play("1 Escape", "30", "1 Escape", "2", "call HUD GoBackToMainMenu", "1");
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("Multiple LevelManager", console.ToString());
        Assert.NotSame(first, LevelManager.Instance);
    }

    [Fact]
    public void J4_MoveAndJump()
    {
        Level();
        Play("10 D");
        Assert.True(Player().GetComponent<AudioSource>().isPlaying);
        Play("15 D");
        // The third argument of these Assert.Equal overloads is the number of decimal places to
        // round to, so any x that rounds to 2.5 at one decimal passes. Twenty-five more frames on
        // the Horizontal axis add about 5, reaching 7.5.
        Assert.Equal(2.5f, At("Player").x, 1);
        Assert.InRange(Player().GetComponent<AudioSource>().pitch, 0.5f, 0.55f);
        Play("25 Horizontal=1");
        Assert.Equal(7.5f, At("Player").x, 1);

        Play("1 Space", "10");
        Assert.True(At("Player").y > 2);
        Play("60");
        Assert.Equal(1f, At("Player").y, 2);
        // The second AudioSource of PlayerAudio is the one expected to play on landing.
        Assert.True(Find("PlayerAudio").GetComponents<AudioSource>()[1].isPlaying);

        Play("1 A");
        // Pressing A turns the visual 180 degrees about y, and the sword origin aims backwards
        // too. The right stick then aims it straight up, at 90 degrees about z.
        Assert.Equal(180f, Find("PlayerVisual").transform.rotation.eulerAngles.y, 1);
        Assert.Equal(180f, Find("SwordOrigin").transform.rotation.eulerAngles.z, 1);
        Play("1 Right_Vertical=1");
        Assert.Equal(90f, Find("SwordOrigin").transform.rotation.eulerAngles.z, 1);

        // Walking left for 60 frames from x -3 pushes the barrel past -5.1 while it stays at y 1.
        Put("Player", -3, 1);
        Play("60 A");
        Assert.True(At("Barrel").x < -5.1f);
        Assert.Equal(1f, At("Barrel").y, 2);
    }

    [Fact]
    public void J5_AimCursor()
    {
        Level();
        Play("1 " + Aim(20, 1));
        // The aim marker is held 8 units from the player at (0, 1): aiming at (20, 1) gives (8, 1)
        // and aiming at (0, 20) gives (0, 9). The arrow pointer sits 1.5 units out in the same
        // direction.
        Assert.Equal(new Vector3(8, 1, 0), At("Destination(Clone)"));
        Assert.Equal(new Vector3(1.5f, 1, 0), At("ArrowPointer(Clone)"));
        Play("1 " + Aim(0, 20));
        Assert.Equal(new Vector3(0, 9, 0), At("Destination(Clone)"));
        Assert.Equal(new Vector3(0, 2.5f, 0), At("ArrowPointer(Clone)"));
        Assert.Equal(1f, Find("ArrowPointer(Clone)").transform.rotation.eulerAngles.z, 0);
    }

    [Fact]
    public void J6_SwordThrowAndRecall()
    {
        Level();
        Play("2 " + Aim(8, 4));
        Vector3 marker = At("Destination(Clone)");
        // After 20 frames of Fire1 the sword has reached the marker read just before. Forty frames
        // later it is gone, and Fire1 throws it again.
        Play("20 Fire1");
        Assert.Equal(marker, At("Sword(Clone)"));
        Play("40");
        Assert.Null(Find("Sword(Clone)"));
        Play("2 Fire1");
        Assert.NotNull(Find("Sword(Clone)"));

        // Thrown at the ground below, the sword leaves a HitFX and disappears within ten frames.
        Play("40", "5 Fire1 " + Aim(2, -10), "10");
        Assert.NotNull(Find("HitFX(Clone)"));
        Assert.Null(Find("Sword(Clone)"));

        // A diagonal right stick of 0.7 on both axes sets the sword visual to 45 degrees.
        Play("2 Right_Horizontal=0.7 Right_Vertical=0.7", "2 Fire1 Right_Horizontal=0.7 Right_Vertical=0.7");
        Assert.Equal(45f, Find("SwordVisual").transform.localRotation.eulerAngles.z, 1);

        Play("60");
        // At x 128.9 no sword is thrown, while at x 120 one is; the two attempts differ only in
        // position.
        Put("Player", 128.9f, 1);
        Play("2", "5 Fire1");
        Assert.Null(Find("Sword(Clone)"));
        Put("Player", 120, 1);
        Play("2", "2 Fire1");
        Assert.NotNull(Find("Sword(Clone)"));
    }

    [Fact]
    public void J7_SwordHits()
    {
        Level();
        Play("20 Fire1 " + Aim(20, 1));
        // Each check follows one throw: the melee enemy's health reads 3, the barrel's private
        // m_Life reads 1 and the simple enemy's m_Health reads 1.
        Assert.Equal(3, Get<EnemyAI>("MeleeEnemy").m_Definition.m_CurrentHealth);
        Play("60", "20 Fire1 " + Aim(-20, 1));
        Assert.Equal(1, Field<int>(Get<DestroyObject>("Barrel"), "m_Life"));
        Play("60");
        Put("Player", 52, 1);
        Play("20 Fire1 " + Aim(70, 1));
        Assert.Equal(1, Get<Enemy>("SimpleEnemy").m_Health);
    }

    [Fact]
    public void J8_Teleport()
    {
        Level();
        // Fire1 with Fire2 right after a 20-frame throw leaves the player at x 0. After a new
        // 10-frame throw the same input starts the teleport effect and sound, and five frames
        // later the player stands where the sword was and the sword is gone.
        Play("20 Fire1 " + Aim(8, 4), "1 Fire1 Fire2");
        Assert.Equal(0f, At("Player").x, 2);
        Play("10 Fire1");
        Vector3 sword = At("Sword(Clone)");
        Play("1 Fire1 Fire2");
        Assert.True(Get<ParticleSystem>("TeleportFX").isPlaying);
        Assert.True(Find("PlayerAudio").GetComponents<AudioSource>()[3].isPlaying);
        Play("5");
        Assert.Equal(sword, At("Player"));
        Assert.Null(Find("Sword(Clone)"));
        Assert.True(Player().IsInvulnerable);
        Play("1");
        // The player hangs at that height for 20 frames and is lower 10 frames after that.
        float hang = At("Player").y;
        Play("20");
        Assert.Equal(hang, At("Player").y, 2);
        Play("10");
        Assert.True(At("Player").y < hang);

        Level();
        // With the throw aimed straight up, the teleport leaves the player on the ground at y 1
        // and the sword remains.
        Play("30 Fire1 " + Aim(0, 9), "1 Fire1 Fire2", "5");
        Assert.Equal(1f, At("Player").y, 2);
        Assert.NotNull(Find("Sword(Clone)"));
    }

    [Fact]
    public void J9_GroundSlamAndStun()
    {
        Level();
        Put("Player", 3, 1);
        // Space, five frames, then Space in the air starts the ground slam, during which the
        // controller is off and the player cannot be hurt.
        Play("1 Space", "5", "1 Space");
        Assert.False(Player().enabled);
        Assert.True(Player().IsInvulnerable);
        Play("40");
        Assert.True(Player().enabled);
        Assert.NotNull(Find("GroundEffect(Clone)"));
        Assert.NotNull(Find("StunFX"));
        EnemyAI melee = Get<EnemyAI>("MeleeEnemy");
        Assert.True(Field<bool>(melee, "m_IsStuned"));
        // The slam stuns the melee enemy, read through its private m_IsStuned, and pushes it past
        // x 5. The effect is gone after 50 more frames with health still at 3, and the stun and
        // StunFX end within 300 frames more.
        Assert.True(At("MeleeEnemy").x > 5);
        Play("50");
        Assert.Null(Find("GroundEffect(Clone)"));
        Assert.Equal(3, melee.m_Definition.m_CurrentHealth);
        Play("300");
        Assert.False(Field<bool>(melee, "m_IsStuned"));
        Assert.Null(Find("StunFX"));
    }

    [Fact]
    public void J10_EnemyFighting()
    {
        Level();
        EnemyAI melee = Get<EnemyAI>("MeleeEnemy");
        Play("20");
        // The melee enemy stays idle while the player is at the start. It wakes once the player is
        // at x 3, closes to about x 4 and attacks.
        Assert.False(melee.IsActivated);
        Put("Player", 3, 1);
        Play("60");
        Assert.True(melee.IsActivated);
        Assert.Equal(4f, At("MeleeEnemy").x, 1);
        Assert.True(Get<Animator>("MeleeVisual").GetBool("AttackMelee"));

        // SetInvulnerableFor(100, false) is called first so the ranged part of the test is not cut
        // short by damage.
        Player().SetInvulnerableFor(100, false);
        Put("Player", 12, 1);
        Play("50");
        // The ranged enemy comes in below x 23 and attacks. Its arrow appears between 50 and 115
        // frames later, left of x 21.5.
        Assert.True(At("RangedEnemy").x < 23);
        Assert.True(Get<Animator>("RangedVisual").GetBool("AttackRange"));
        Assert.Null(Find("Arrow(Clone)"));
        Play("65");
        GameObject arrow = Find("Arrow(Clone)");
        Assert.True(arrow.transform.position.x < 21.5f);
        Play("30");
        // Only one arrow exists 30 frames later. After 200 more frames the arrow's object reads
        // false, because a destroyed object converts to false.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ArrowMove>());
        Play("200");
        Assert.False(arrow);

        float x = At("RangedEnemy").x;
        // With the player 2 units away, the ranged enemy walks back more than 1 unit.
        Put("Player", x - 2, 1);
        Play("30");
        Assert.True(At("RangedEnemy").x > x + 1);
        Assert.True(Get<Animator>("RangedVisual").GetBool("Walking"));
    }

    [Fact]
    public void J11_EnemyHurtFlightSummonDeath()
    {
        Level();
        Put("RangedEnemy", 16, 1);
        Play("20 Fire1 " + Aim(20, 1));
        EnemyAI melee = Get<EnemyAI>("MeleeEnemy");
        Assert.True(melee.hitSound.isPlaying);
        Assert.NotNull(Find("HitFX(Clone)"));
        // A second hit sets the melee enemy to RunningAway, and two frames later the ranged enemy,
        // moved to x 16 beforehand, is activated.
        Play("60", "20 Fire1 " + Aim(20, 1));
        Assert.Equal(EnemyAI.AI_State.RunningAway, melee.m_CurrentState);
        Play("2");
        Assert.True(Get<EnemyAI>("RangedEnemy").IsActivated);

        Play("10");
        // Ten frames on, the melee enemy is dead. The checks cover its dead sound, the DeadFX, a
        // 100-point score text placed under Canvas and the kill count. They also check that its
        // visual and both colliders are switched off.
        Assert.Equal(EnemyAI.AI_State.Dead, melee.m_CurrentState);
        Assert.True(melee.deadSound.isPlaying);
        Assert.NotNull(Find("DeadFX(Clone)"));
        Assert.Contains("[ScoreText(Clone)] 100 points", Host.Screen());
        Assert.Equal(Find("Canvas").transform, Find("ScoreText(Clone)").transform.parent);
        Assert.Equal(1, GameController.instance.GetMeleeKilled());
        Assert.Equal(100, GameController.instance.GetScore());
        Assert.False(melee.transform.FindChild("MeleeVisual").gameObject.activeSelf);
        Assert.False(melee.GetComponent<CapsuleCollider>().enabled);
        Assert.False(melee.transform.FindChild("MeleeVisual").GetComponent<BoxCollider>().enabled);
        float textY = At("ScoreText(Clone)").y;
        Play("10");
        // The score text rises over 10 frames, and 40 frames later the enemy and the text are both
        // destroyed.
        Assert.True(At("ScoreText(Clone)").y > textY);
        Play("40");
        Assert.False(melee);
        Assert.Null(Find("ScoreText(Clone)"));

        Put("Player", 36, 1);
        Play("20 Fire1 " + Aim(50, 1));
        EnemyAI summoner = Get<EnemyAI>("Summoner");
        Assert.Null(Find("SummonedEnemy(Clone)"));
        Play("100");
        // Other enemies also carry the Enemy tag, so the summons are picked by their clone name.
        // Two are expected, more than 3 units apart.
        GameObject[] summoned = Array.FindAll(GameObject.FindGameObjectsWithTag("Enemy"), e => e.name == "SummonedEnemy(Clone)");
        Assert.Equal(2, summoned.Length);
        Assert.True(Vector3.Distance(summoned[0].transform.position, summoned[1].transform.position) > 3);
        Assert.True(summoner.m_Summon.invocationSound.isPlaying);
    }

    [Fact]
    public void J12_DoorKeeper()
    {
        Level();
        // Hit is called directly rather than through the sword. Hitting SlowEnemy alone only
        // lights DoorLight; after Summoner is hit too, Door and DoorKeeper are gone two frames
        // later.
        Get<EnemyAI>("SlowEnemy").Hit(4);
        Play("1");
        Assert.True(Find("DoorLight").activeSelf);
        Assert.NotNull(Find("Door"));
        float cameraX = At("MainCamera").x;
        Get<EnemyAI>("Summoner").Hit(4);
        Play("2");
        Assert.Null(Find("Door"));
        Assert.Null(Find("DoorKeeper"));
        Play("30");
        // The camera then swings more than 10 units to the right within 30 frames and is back
        // below x 20 after 300 more.
        Assert.True(At("MainCamera").x > cameraX + 10);
        Play("300");
        Assert.True(At("MainCamera").x < 20);
    }

    [Fact]
    public void J13_SimpleEnemy()
    {
        Level();
        Put("Player", 52, 1);
        Play("20 Fire1 " + Aim(70, 1));
        Renderer body = Get<Renderer>("SimpleEnemy");
        bool red = false, white = false;
        // The color is sampled after each of 20 single Fire1 frames and OR-ed, so the check passes
        // if both red and white were shown at some point, in any order.
        for (int i = 0; i < 20; i++)
        {
            Play("1 Fire1");
            red |= body.material.color == Color.red;
            white |= body.material.color == Color.white;
        }
        Assert.True(red && white);
        Play("40");
        Assert.Null(Find("SimpleEnemy"));

        Level();
        Put("Player", 57.5f, 1);
        Play("2");
        Assert.False(Player().GetIsAlive());
    }

    [Fact]
    public void J14_PlayerHurtAndDeath()
    {
        Level();
        Put("Player", 66, 1);
        Play("2");
        SideViewController player = Player();
        Assert.False(player.GetIsAlive());
        Assert.True(player.deadScream.isPlaying);
        Assert.False(Find("GameController").GetComponents<AudioSource>()[1].enabled);
        Assert.DoesNotContain("PlayerVisual", Host.Screen());
        Assert.Null(Find("ScreenDead"));
        Play("20");
        Assert.Null(Find("ScreenDead"));
        string screen = Play("5");
        Assert.Contains("[Sentence] You were caught by the order", screen);
    }

    [Fact]
    public void J15_DestructibleProp()
    {
        Level();
        Play("20 Fire1 " + Aim(-20, 1), "10");
        Assert.True(Get<AudioSource>("Barrel").isPlaying);
        // Assert.Single with a predicate needs exactly one AutoDestroyAfterDelay named
        // Explosion(Clone); other such components may exist.
        Assert.Single(GameObject.FindObjectsOfType<AutoDestroyAfterDelay>(), a => a.name == "Explosion(Clone)");
        Assert.Null(Find("BarrelVisual"));
        // Within those ten frames the barrel's visual is destroyed and its collider disabled, and
        // the barrel itself is removed 50 frames later.
        Assert.False(Get<BoxCollider>("Barrel").enabled);
        Play("50");
        Assert.Null(Find("Barrel"));
    }

    [Fact]
    public void J16_TimerAndScore()
    {
        Load("Level1");
        GameController controller = Get<GameController>("GameController");
        // The timer is cut to 50 seconds between Load and the first step, then the intro is
        // skipped with the same lines Level uses. Level cannot be used here because it steps the
        // scene before the fields could be set.
        controller.m_MinuteMax = 0;
        controller.m_SecondMax = 50;
        Play("1 Escape", "30", "1 Escape", "2");
        Assert.Contains("[Time] 00:49", Host.Screen());
        Text time = Get<Text>("Time");
        // The time starts yellow. It is red with font size 19 after 250 frames and has font size
        // 14 after 50 more.
        Assert.Equal(Color.yellow, time.color);
        Play("250");
        Assert.Equal(Color.red, time.color);
        Assert.Equal(19, time.fontSize);
        Play("50");
        Assert.Equal(14, time.fontSize);
        Play("2100");
        // The player is alive 2400 frames after the intro skip (250 + 50 + 2100) and dead by 2500,
        // when the clock reads 00:00.
        Assert.True(Player().GetIsAlive());
        Play("100");
        Assert.False(Player().GetIsAlive());
        Assert.Contains("[Time] 00:00", Host.Screen());
    }

    [Fact]
    public void J17_HudAndPause()
    {
        Level();
        string screen = Play("1");
        Assert.Contains("[Time] 01:59", screen);
        Assert.Contains("[Score] 0 points", screen);

        screen = Play("1 Escape");
        Assert.Contains("[ResumeButton] Resume", screen);
        Assert.DoesNotContain("[Score]", screen);
        Assert.False(Player().enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Get<AudioSource>("HUD").isPlaying);
        // The button name contains spaces, so it is quoted to stay a single input, and it resumes
        // the game.
        Play("1", "1 \"joystick button 7\"");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Player().enabled);

        Play("1 Escape", "call HUD Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("[ResumeButton] Resume", Play("1 Escape"));

        // ControlActive shows the controls screen, and ControlDesactive brings the pause menu
        // back.
        Assert.Contains("[ControlsScreen] <controls>", Play("call HUD ControlActive"));
        Assert.Contains("[ResumeButton] Resume", Play("call HUD ControlDesactive"));
        // PlayLevel from the pause menu reloads Level1 at full time scale, starting at its intro
        // title.
        Play("call HUD PlayLevel Level1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("[IntroTitle] Level 1", Play("1"));
        Play("call HUD GoBackToMainMenu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J18_EndScreen()
    {
        Level();
        // The player throws right at ground level and teleports, then aims high, throws and
        // teleports again, reaching the end screen with none of the five enemies killed.
        Play("30 Fire1 " + Aim(20, 0.5f), "5 Fire1 Fire2", "30 " + Aim(8, 20), "30 Fire1", "5 Fire1 Fire2");
        string screen = Host.Screen();
        Assert.Contains("[Sentence] You escaped the dungeon", screen);
        Assert.Contains("[NumberEnemies] 0 of 5 enemies killed", screen);
        Assert.DoesNotContain("[Retry]", screen);
        screen = Play("110");
        Assert.Contains("[Time] Time bonus", screen);
        // The literal space before \d{3}\n and the newline that ends each screen line together
        // require exactly three digits.
        Assert.Matches(@"\[ScoreTime\] \d{3}\n", screen);
        // The final score first shows a value starting with 3 after 80 to 100 frames and then
        // reads 37 followed by two digits. Each later FramesUntil counts from the item before, so
        // the grade, Retry and Exit appear about 25, 25 and 50 frames apart.
        Assert.InRange(FramesUntil("[FinalScore] 3"), 80, 100);
        Assert.Matches(@"\[FinalScore\] 37\d\d\n", Host.Screen());
        Assert.DoesNotContain("[Grade]", Host.Screen());
        Assert.InRange(FramesUntil("[Grade] <B>"), 24, 26);
        Assert.InRange(FramesUntil("[Retry] Retry"), 24, 26);
        Assert.InRange(FramesUntil("[Exit] Exit"), 49, 51);
    }

    [Fact]
    public void J19_ExitToAnotherScene()
    {
        Level();
        // Teleporting to the sword thrown towards (-6, 9) loads MainMenu two frames later.
        Play("30 Fire1 " + Aim(-6, 9), "5 Fire1 Fire2", "2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J20_Camera()
    {
        Level();
        Play("50 Horizontal=1");
        // Moving right, the camera leads the player by more than 2 units and faces them: its
        // forward equals the direction from the camera to the player.
        Assert.True(At("MainCamera").x > At("Player").x + 2);
        Transform camera = Find("MainCamera").transform;
        Assert.Equal(Quaternion.LookRotation(At("Player") - camera.position) * Vector3.forward, camera.forward);

        Put("Player", 15, 1);
        Play("150");
        // The camera's z settles at -40 with the player at x 15 and at -30 with the player at x
        // 22. The right stick then shifts the camera 5 units along x.
        Assert.Equal(-40f, At("MainCamera").z, 0);
        Put("Player", 22, 1);
        Play("150");
        Assert.Equal(-30f, At("MainCamera").z, 0);
        float x = At("MainCamera").x;
        Play("100 Right_Horizontal=1");
        Assert.Equal(x + 5, At("MainCamera").x, 0);

        float y = At("MainCamera").y;
        // A small height change, to y 6, leaves the camera's y unchanged to three decimals, while
        // y 20 raises it by more than 1 in one frame.
        Put("Player", 22, 6);
        Play("1");
        Assert.Equal(y, At("MainCamera").y, 3);
        Put("Player", 22, 20);
        Play("1");
        Assert.True(At("MainCamera").y > y + 1);
    }

    [Fact]
    public void J21_Intro()
    {
        Load("Level1");
        // During the intro Escape does not pause the game: the time scale stays at 1.
        Play("1", "1 Escape");
        Assert.Equal(1f, Time.timeScale);
        // SetAnimation enables the Intro animator, disables the HUD animator and removes
        // IntroBackground.
        Play("call HUD SetAnimation");
        Assert.True(Get<Animator>("Intro").enabled);
        Assert.False(Get<Animator>("HUD").enabled);
        Assert.Null(Find("IntroBackground"));
        Assert.Contains("[ControlsScreen] <controls>", Play("call Intro StartObjects"));
        // The controls screen is still shown 480 frames after StartObjects. By frame 500 it is
        // gone along with the intro title, the score HUD shows and Intro is destroyed, and Escape
        // pauses again.
        string screen = Play("480");
        Assert.Contains("[ControlsScreen]", screen);
        screen = Play("20");
        Assert.DoesNotContain("[ControlsScreen]", screen);
        Assert.DoesNotContain("[IntroTitle]", screen);
        Assert.Contains("[Score] 0 points", screen);
        Assert.Null(Find("Intro"));
        Play("1 Escape");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void J22_Music()
    {
        Load("Level1");
        AudioSource[] music = Find("GameController").GetComponents<AudioSource>();
        // The first music source plays for 149 frames and the second starts on frame 150.
        // EnableMusic(false) then disables both.
        Play("149");
        Assert.True(music[0].isPlaying);
        Assert.False(music[1].isPlaying);
        Play("1");
        Assert.True(music[1].isPlaying);
        GameController.instance.EnableMusic(false);
        Assert.False(music[0].enabled || music[1].enabled);

        Load("Level1");
        // m_PlayIntro is turned off before the new scene has stepped, so the second source plays
        // from the first frame and the first stays silent.
        Get<Music>("GameController").m_PlayIntro = false;
        music = Find("GameController").GetComponents<AudioSource>();
        Play("1");
        Assert.False(music[0].isPlaying);
        Assert.True(music[1].isPlaying);
    }
}
