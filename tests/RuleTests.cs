/*
 * Xunit facts that pin down scoring, grading, the level clock, enemy ranges, stun, the door
 * keeper, teleporting, hits and pause. They use the static Game helpers to set up a level, place
 * objects, drive play with step strings, and read scene objects, components and private fields.
 * Each fact, and each second case inside one, calls Level() or Load before it touches the scene.
 * The facts then read the singletons FinNiveauScore.instance, GameController.instance and
 * HUDController.Instance for their results.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;
using static Game;

/// <summary>The rules the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
    /// <summary>
    /// Looks up the SideViewController on the object named Player again on each call.
    /// </summary>
    static SideViewController Player() { return Get<SideViewController>("Player"); }
    /// <summary>
    /// Reads the Text of the named child under the end screen's textsScreen, which holds the shown
    /// score, time and sentence once a level has ended.
    /// </summary>
    static string Text(string name) { return FinNiveauScore.instance.textsScreen.transform.FindChild(name).GetComponent<Text>().text; }

    [Fact]
    public void GradeBracketsAreInclusiveFromFUpToAWithSAbove()
    {
        Level();
        FinNiveauScore end = FinNiveauScore.instance;
        // Zeroing the bonus keeps it out of the rating, so the grade depends only on
        // scoreFinNiveau.
        end.pointsBonus = 0;
        // Scores and grades pair by index. 2000 gives F, while 2001 and 3000 both give D, so each
        // bracket includes its upper bound, and 4501 is the first score that gives S.
        float[] scores = { 2000, 2001, 3000, 3500, 4000, 4500, 4501 };
        string[] grades = { "F", "D", "D", "C", "B", "A", "S" };
        for (int i = 0; i < scores.Length; i++)
        {
            end.scoreFinNiveau = scores[i];
            end.OpenScoreReason(RaisonFinNiveau.JoueurVictoire);
            // The rating is computed after OpenScoreReason and before the bracket sprite's name is
            // read as the grade.
            Play("call EndScreen CalcRating");
            Assert.Equal(grades[i], end.m_ScoreBracket.m_SpriteContainer.GetComponent<Image>().sprite.name);
        }
    }

    [Fact]
    public void FinalAndTimeScoresOnWinAndOnDeath()
    {
        Level();
        // The expected totals below show this hit adding 100 points, the constant in both the win
        // and the death cases.
        Get<EnemyAI>("MeleeEnemy").Hit(4);
        Put("Player", 8, 9);
        Play("2");
        // The time is sampled at the win. The time score is 3000 plus 6 per unit of time, rounded,
        // and the final score adds the 100 kill points, so a time of 20 gives 3120 and 3220.
        float time = GameController.instance.GetTime();
        Play("250");
        Assert.Equal(Mathf.Round(3000 + time * 6).ToString(), Text("ScoreTime"));
        Assert.Equal(Mathf.Round(100 + 3000 + time * 6).ToString(), Text("FinalScore"));

        // In the second case the player is placed elsewhere and the level ends with 00:00
        // remaining, so the time score is 0 and only the kill points remain.
        Level();
        Get<EnemyAI>("MeleeEnemy").Hit(4);
        Put("Player", 66, 1);
        Play("280");
        Assert.Equal("0", Text("ScoreTime"));
        Assert.Equal("Time remaining : 00:00", Text("TimeDelay"));
        Assert.Equal("100", Text("FinalScore"));
    }

    [Fact]
    public void EachExitPathEndsTheLevelAsAWin()
    {
        Level();
        // Untagging the exit in one case and destroying its SceneManagement component in the other
        // shows that each change alone still ends the walk to 8,9 with the win sentence.
        Find("Exit").tag = "Untagged";
        Put("Player", 8, 9);
        Play("2");
        Assert.Equal("You escaped the dungeon and are free to destroy the order.", Text("Sentence"));

        Level();
        Object.Destroy(Get<SceneManagement>("Exit"));
        Put("Player", 8, 9);
        Play("2");
        Assert.Equal("You escaped the dungeon and are free to destroy the order.", Text("Sentence"));
        // On this path the win sentence comes with ScreenDead present, a player who is no longer
        // alive, and the second AudioSource on GameController disabled.
        Assert.NotNull(Find("ScreenDead"));
        Assert.False(Player().GetIsAlive());
        Assert.False(Find("GameController").GetComponents<AudioSource>()[1].enabled);
    }

    [Fact]
    public void AHitAfterAWinKeepsTheWinScreen()
    {
        Level();
        Put("Player", 8, 9);
        // The hit arrives after the win; the win sentence and non-zero time values show that the
        // hit did not replace the end screen.
        Play("2", "call Player GetHit", "250");
        Assert.Equal("You escaped the dungeon and are free to destroy the order.", Text("Sentence"));
        Assert.NotEqual("0", Text("ScoreTime"));
        Assert.NotEqual("Time remaining : 00:00", Text("TimeDelay"));
    }

    [Fact]
    public void LevelClockTruncatesAndTurnsYellowThenRedForGood()
    {
        Load("Level1");
        GameController clock = Get<GameController>("GameController");
        clock.m_SecondMax = 5.7f;
        // timeForYellow sits above timeForRed, so the colour runs black, then yellow, then red as
        // the clock moves on.
        clock.timeForYellow = 124;
        clock.timeForRed = 123;
        Play("5");
        Assert.Equal(2, clock.GetMinutes());
        Assert.Equal(5, clock.GetSeconds());
        Text time = HUDController.Instance.m_Time;
        Assert.Equal(Color.black, time.color);
        Play("89");
        Assert.Equal(Color.yellow, time.color);
        Play("50");
        Assert.Equal(Color.red, time.color);
        // A late yellow signal after red leaves the colour red, and the timer still reports that
        // it has not ended.
        HUDController.Instance.OnTimeYellow();
        Assert.Equal(Color.red, time.color);
        Assert.False(clock.IsTimerEnded());
    }

    [Fact]
    public void KillsAndScoreByEnemyType()
    {
        Level();
        GameController score = GameController.instance;
        // Each type is credited once. AttackMeleeAndRanged raises only the total, so there are 4
        // kills, one on each typed counter, and a score of 100+150+200 from the other three.
        foreach (string type in new[] { "AttackMelee", "AttackRanged", "Slow", "AttackMeleeAndRanged" })
            score.AddScore(type);
        Assert.Equal(4, score.GetEnemiesKilled());
        Assert.Equal(1, score.GetMeleeKilled());
        Assert.Equal(1, score.getDistanceKilled());
        Assert.Equal(1, score.GetSlowKilled());
        Assert.Equal(100 + 150 + 200, score.GetScore());
    }

    [Fact]
    public void EnemyRangesActivationBandAndMelee()
    {
        Level();
        EnemyAI melee = Get<EnemyAI>("MeleeEnemy");
        // Activation starts between player x 1.9, which leaves the enemy inactive, and x 2, which
        // activates it.
        Put("Player", 1.9f, 1);
        Play("1");
        Assert.False(melee.IsActivated);
        Put("Player", 2, 1);
        Play("1");
        Assert.True(melee.IsActivated);
        // With the player at 2, the melee attack flag is on at enemy x 3 and off at 3.1.
        Put("MeleeEnemy", 3, 1);
        Play("1");
        Assert.True(Get<Animator>("MeleeVisual").GetBool("AttackMelee"));
        Put("MeleeEnemy", 3.1f, 1);
        Play("1");
        Assert.False(Get<Animator>("MeleeVisual").GetBool("AttackMelee"));

        Animator bow = Get<Animator>("RangedVisual");
        Put("Player", 14, 1);
        Play("2");
        Assert.True(bow.GetBool("Walking"));
        Assert.False(bow.GetBool("AttackRange"));
        // With the player at 14, the ranged enemy keeps walking at 18 and 17 and moves past 17.
        // From 21 it stops and attacks, and an arrow appears only a few steps after the attack
        // flag.
        Put("RangedEnemy", 18, 1);
        Play("1");
        Assert.True(bow.GetBool("Walking"));
        Assert.False(bow.GetBool("AttackRange"));
        Put("RangedEnemy", 17, 1);
        Play("1");
        Assert.True(bow.GetBool("Walking"));
        Assert.True(At("RangedEnemy").x > 17);
        Put("RangedEnemy", 21, 1);
        Play("74");
        Assert.True(bow.GetBool("AttackRange"));
        Assert.False(bow.GetBool("Walking"));
        Assert.Null(Find("Arrow(Clone)"));
        Play("3");
        Assert.NotNull(Find("Arrow(Clone)"));
    }

    [Fact]
    public void StunShrinksWithAgeAndStunsAddUp()
    {
        Level();
        // A wave built in code with m_Stun on; m_TimePass is set through reflection to give the
        // wave an age.
        ApplyStunOnTriggerEnter wave = new GameObject("Wave").AddComponent<ApplyStunOnTriggerEnter>();
        wave.m_Stun = true;
        wave.transform.position = new Vector3(0, 1, 0);
        Stunable stunable = Get<Stunable>("MeleeEnemy");
        Collider enemy = Get<CapsuleCollider>("MeleeEnemy");
        Animator animator = Get<Animator>("MeleeVisual");
        Put("Player", 5, 1);
        Play("3");
        Assert.True(animator.GetBool("AttackMelee"));
        // At age 5 each trigger adds 0.5 s of stun, so two hits add up to 1. At age 10 it adds
        // nothing. Each hit also shifts the enemy in x, to 7.4 after the first and 8.8 after the
        // third.
        SetField(wave, "m_TimePass", 5f);
        wave.gameObject.SendMessage("OnTriggerEnter", enemy);
        Assert.Equal(0.5f, Field<float>(stunable, "m_StunDelayInSecond"), 3);
        Assert.Equal(7.4f, At("MeleeEnemy").x, 3);
        wave.gameObject.SendMessage("OnTriggerEnter", enemy);
        Assert.Equal(1f, Field<float>(stunable, "m_StunDelayInSecond"), 3);
        SetField(wave, "m_TimePass", 10f);
        wave.gameObject.SendMessage("OnTriggerEnter", enemy);
        Assert.Equal(1f, Field<float>(stunable, "m_StunDelayInSecond"), 3);
        Assert.Equal(8.8f, At("MeleeEnemy").x, 3);
        // The stun lasts past 45 steps with the attack flag still set, and is gone 10 steps later
        // together with StunFX, the attack flag and m_IsStuned.
        Play("45");
        Assert.NotNull(Find("StunFX"));
        Assert.True(animator.GetBool("AttackMelee"));
        Play("10");
        Assert.Null(Find("StunFX"));
        Assert.False(animator.GetBool("AttackMelee"));
        Assert.False(Field<bool>(Get<EnemyAI>("MeleeEnemy"), "m_IsStuned"));
    }

    [Fact]
    public void DoorKeeperWithNoEnemiesOrAllDead()
    {
        Level();
        // With an empty enemy list, the door and DoorLight are both gone after one step.
        Get<EnemyAI>("DoorKeeper").m_OpenDoorSettings.m_EnemiesBeforeOpenDoor.Clear();
        Play("1");
        Assert.Null(Find("Door"));
        Assert.Null(Find("DoorLight"));

        Level();
        // Killing both listed enemies removes the door and the keeper but keeps DoorLight, unlike
        // the empty-list case.
        Get<EnemyAI>("SlowEnemy").Hit(9);
        Get<EnemyAI>("Summoner").Hit(9);
        Play("1");
        Assert.Null(Find("Door"));
        Assert.NotNull(Find("DoorLight"));
        Assert.Null(Find("DoorKeeper"));
    }

    [Fact]
    public void TeleportAfterAnAirborneThrowWaitsForLandingWhichResetsTheCount()
    {
        Level();
        Put("Player", 80, 1);
        // A throw aimed up at (80,20) ends with the player at y 9. A second throw while airborne
        // leaves x unchanged until the player lands. After landing the throw moves the player 8
        // further.
        Play("30 Fire1 " + Aim(80, 20), "1 Fire1 Fire2", "10");
        Assert.Equal(9f, At("Player").y, 0);
        float x = At("Player").x;
        Play("30 Fire1 " + Aim(100, 9), "1 Fire1 Fire2", "5");
        Assert.Equal(x, At("Player").x, 2);
        Play("100 Fire1");
        Assert.Equal(1f, At("Player").y, 2);
        Play("1 Fire1 Fire2", "5");
        Assert.Equal(x + 8, At("Player").x, 0);
        // After landing and a pause, one throw moves the player 8, and a second throw 60 steps
        // later leaves x unchanged.
        Play("100");
        x = At("Player").x;
        Play("30 Fire1 " + Aim(120, 1), "1 Fire1 Fire2", "5");
        Assert.Equal(x + 8, At("Player").x, 0);
        Play("60");
        x = At("Player").x;
        Play("30 Fire1 " + Aim(120, 1), "1 Fire1 Fire2", "5");
        Assert.Equal(x, At("Player").x, 2);
    }

    [Fact]
    public void InvulnerableOrTeleportingPlayerIgnoresHits()
    {
        Level();
        // SetInvulnerableFor shows InvulnerableFX and absorbs a hit; the effect is gone after 51
        // steps.
        Player().SetInvulnerableFor(1, true);
        Assert.NotNull(Find("InvulnerableFX"));
        Player().GetHit();
        Assert.True(Player().GetIsAlive());
        Play("51");
        Assert.Null(Find("InvulnerableFX"));

        // A hit that arrives right after a throw's second input is ignored. Once the later steps
        // have passed, a hit kills.
        Play("30 Fire1 " + Aim(8, 4), "1 Fire1 Fire2");
        Player().GetHit();
        Assert.True(Player().GetIsAlive());
        Play("10", "60");
        Player().GetHit();
        Assert.False(Player().GetIsAlive());
    }

    [Fact]
    public void PauseIgnoresARepeatedStateAndSwitchesTheListedBehaviours()
    {
        Level();
        HUDController hud = HUDController.Instance;
        // A second SetPauseState(true) changes nothing: the player, enabled by hand, stays
        // enabled, and timeScale stays 0.
        hud.SetPauseState(true);
        foreach (MonoBehaviour behaviour in hud.m_BehaviourToDisableInPause)
            Assert.False(behaviour.enabled);
        Player().enabled = true;
        hud.SetPauseState(true);
        Assert.True(Player().enabled);
        Assert.Equal(0f, Time.timeScale);
        // Unpausing enables every listed behaviour again and sets timeScale back to 1.
        hud.SetPauseState(false);
        foreach (MonoBehaviour behaviour in hud.m_BehaviourToDisableInPause)
            Assert.True(behaviour.enabled);
        Assert.Equal(1f, Time.timeScale);
    }
}
