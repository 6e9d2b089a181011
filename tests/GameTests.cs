using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ClassicTests
{
	public ClassicTests()
	{
		GameController.round = 1;
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void KnockingAPawnOffScoresAndTheRoundGoesOn()
	{
		Hand.Load("Classic", "touch");
		Program.Wait(3);
		Hand.Shoot(Hand.Find("Player2"), Hand.Find("Pawn2").transform.position, 1, true);
		Program.Wait(6);
		Assert.Equal(100, GameController.score);
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Pawn").Length);
		Assert.Equal(3, GameController.turns);
		Assert.True(GameController.nextTurn);
	}

	[Fact]
	public void ThreeMissesEndTheGame()
	{
		Hand.Load("Classic");
		Program.Wait(3);
		GameObject player = Hand.Find("Player2");
		foreach (int side in new[] { -1, 1, -1 })
		{
			Hand.Until(() => GameController.nextTurn);
			Hand.Shoot(player, player.transform.position + new Vector3(side, 0, 0), 0.3f);
			Program.Wait(1);
			Hand.Until(() => GameController.nextTurn || GameController.gameOver);
		}
		Assert.Equal(0, GameController.turns);
		Assert.True(GameController.gameOver);
		Assert.True(Hand.Find("tGameOver").activeSelf);
		Assert.Equal(0, GameController.score);
	}

	[Fact]
	public void AfterThePlayersOwnPawnFallsAnotherOnePlaysOn()
	{
		Hand.Load("Classic", "touch");
		Program.Wait(3);
		GameObject middle = Hand.Find("Player2");
		Hand.Shoot(middle, middle.transform.position - new Vector3(0, 0, 1), 1, true);
		Program.Wait(8);
		Assert.Equal(2, GameController.turns);
		Hand.Shoot(Hand.Find("Player1"), Hand.Find("Pawn3").transform.position, 1, true);
		Program.Wait(6);
		Assert.Equal(100, GameController.score);
		Assert.False(GameController.gameOver);
	}

	[Fact]
	public void ClearingARoundSavesItsRatingAndUnlocksTheNext()
	{
		Hand.Load("Classic");
		Program.Wait(3);
		Hand.KeepOnly("Pawn", "Pawn2");
		Hand.Shoot(Hand.Find("Player2"), Hand.Find("Pawn2").transform.position);
		Program.Wait(8);
		Assert.Equal(4, PlayerPrefs.GetInt("Classic_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Classic_2"));
		Assert.Equal(2, GameController.round);
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("Pawn").Length);
	}
}

public class ModeTests
{
	public ModeTests()
	{
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void TimeAttackRatesByTime()
	{
		GameControllerTA.round = 1;
		Hand.Load("TimeAttack");
		Program.Wait(2.6f);
		Hand.KeepOnly("Pawn", "Pawn2");
		Program.Wait(5);
		Hand.Shoot(Hand.Find("Player2"), Hand.Find("Pawn2").transform.position);
		Program.Wait(3);
		Assert.Equal(3, PlayerPrefs.GetInt("TimeAttack_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("TimeAttack_2"));
	}

	[Fact]
	public void TheOneRatesByTurns()
	{
		GameControllerTO.round = 1;
		Hand.Load("TheOne");
		Program.Wait(3);
		Hand.KeepOnly("Pawn", "Pawn2");
		Hand.Shoot(Hand.Find("Player1"), Hand.Find("Pawn2").transform.position);
		Program.Wait(4);
		Assert.Equal(4, PlayerPrefs.GetInt("TheOne_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("TheOne_2"));
	}

	[Fact]
	public void ChallengeClearedAfterAMissLeadsOnAndAMissOnTheLastTurnReloadsIt()
	{
		GameControllerChallenge.round = 1;
		Hand.Load("Challenge_6");
		Program.Wait(2);
		GameObject player = Hand.Find("Player");
		Hand.Shoot(player, player.transform.position + new Vector3(1, 0, 0), 0.3f);
		Hand.Until(() => GameControllerChallenge.turns == 2 && player.GetComponent<Rigidbody>().velocity == Vector3.zero);
		Hand.KeepOnly("Pawn", "Pawn2");
		Hand.Shoot(player, Hand.Find("Pawn2").transform.position);
		Hand.Until(() => Application.loadedLevelName == "Challenge_7");
		Assert.Equal(2, PlayerPrefs.GetInt("Challenge_6"));

		Program.Wait(2);
		player = Hand.Find("Player");
		Hand.Shoot(player, player.transform.position + new Vector3(1, 0, 0), 0.3f);
		Hand.Until(() => player == null);
		Assert.Equal("Challenge_7", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("Challenge_7"));
	}

	[Theory]
	[InlineData("Quest_1", 2.5f)]
	[InlineData("Challenge_1", 3f)]
	public void PullIsMeasuredFromThePressWhileTheMouseStaysOverThePawn(string scene, float fullPull)
	{
		Hand.Load(scene);
		Program.Wait(2);
		Vector3 from = Hand.Find("Player").transform.position;
		foreach (float back in new[] { 0, 0.4f, 2.2f })
			Hand.Put(Camera.main.WorldToScreenPoint(from - new Vector3(0, 0, back)), false, TouchPhase.Moved, true);
		Assert.Equal(fullPull, Hand.Find("Radar").transform.localScale.x, 3);
		Hand.Put(Camera.main.WorldToScreenPoint(from - new Vector3(0, 0, 2.2f)), false, TouchPhase.Ended, false);
	}

	[Fact]
	public void QuestButtonOpensItsDoor()
	{
		Hand.Load("Quest_1");
		Program.Wait(2);
		GameObject door = Hand.Find("Door");
		Assert.Equal(0, door.transform.eulerAngles.y, 1);
		Assert.False(Hand.Find("lamp").GetComponent<Light>().enabled);
		Hand.Shoot(Hand.Find("Player"), Hand.Find("Button").transform.position, 0.6f);
		Program.Wait(3);
		Assert.True(Hand.Find("lamp").GetComponent<Light>().enabled);
		Assert.InRange(door.transform.eulerAngles.y, 266, 271);
	}

	[Fact]
	public void ClosedDoorStopsAPawnAndTheOpenedOneLetsItThrough()
	{
		Hand.Load("Quest_1");
		Program.Wait(2);
		GameObject pawn = Hand.Find("Pawn3");
		Func<float> sendAtTheDoor = () => {
			pawn.transform.position = new Vector3(-5, 0.5f, 3);
			pawn.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 3);
			Program.Wait(3);
			return pawn.transform.position.z;
		};
		Assert.InRange(sendAtTheDoor(), 5, 5.5f);
		Hand.Find("Door").GetComponent<aDoor>().Action();
		Program.Wait(1);
		Assert.InRange(sendAtTheDoor(), 6.5f, 8);
	}
}

public class BattleTests
{
	[Fact]
	public void CpuTakesItsTurnAfterThePlayersFaultAimingAtAPlayerPawn()
	{
		foreach (int gameType in new[] { 1, 2 })
		{
			CPUGameController.logicNum = 1;
			CPUGameController.gameType = gameType;
			CPUGameController.enemyLevel = CPUGameController.playerLevel = CPUGameController.round = 1;
			Hand.Load("CPU_Challenge");
			Program.Wait(2);
			GameObject player = Hand.Find("Player2");
			Hand.Shoot(player, player.transform.position + new Vector3(1, 0, 0), 0.3f);
			Hand.Until(() => CPUGameController.blackTurns);
			Func<Rigidbody> moving = () => GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<Rigidbody>()).SingleOrDefault(r => r.velocity != Vector3.zero);
			Hand.Until(() => moving() != null, 2);
			GameObject[] blues = GameObject.FindGameObjectsWithTag("Player");
			Rigidbody shot = moving();
			Assert.Contains(blues, b => Vector3.Dot(shot.velocity.normalized, (b.transform.position - shot.transform.position).normalized) > 0.9f);
		}
	}

	[Fact]
	public void LosingTheLastRoundEndsTheGameAndEscapeLeadsToTheMenu()
	{
		CPUGameController.logicNum = CPUGameController.gameType = 1;
		CPUGameController.enemyLevel = CPUGameController.round = 1;
		CPUGameController.playerLevel = 10;
		Hand.Load("CPU_Challenge");
		Program.Wait(2);
		Hand.KeepOnly("Player", "Player2");
		GameObject player = Hand.Find("Player2");
		Hand.Shoot(player, player.transform.position - new Vector3(0, 0, 1));
		Hand.Until(() => CPUGameController.endGame);
		Assert.True(Hand.Find("tGameOver").activeSelf);
		Input.PressKey(KeyCode.Escape);
		Player.RunFrame();
		Player.RunFrame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void NewGameAndContinueGoThroughLoading()
	{
		PlayerPrefs.DeleteAll();
		Hand.Load("MainMenu");
		GameObject menu = Hand.Find("BattleMenu");
		menu.SetActive(true);
		ButtonsBattleMode battle = menu.GetComponent<ButtonsBattleMode>();
		battle.ModeDuel();
		Assert.False(Hand.Find("bContinue").GetComponent<UnityEngine.UI.Button>().interactable);
		battle.NewGameEasy();
		Program.Wait(0.2f);
		Assert.Equal("CPU_Challenge", Application.loadedLevelName);
		Assert.Equal(2, CPUGameController.logicNum);
		Assert.Equal(1, PlayerPrefs.GetInt("Battle2Type"));

		PlayerPrefs.SetInt("Battle1Round", 3);
		PlayerPrefs.SetInt("Battle1EnemyLevel", 4);
		PlayerPrefs.SetInt("Battle1Type", 2);
		Hand.Load("MainMenu");
		menu = Hand.Find("BattleMenu");
		menu.SetActive(true);
		menu.GetComponent<ButtonsBattleMode>().ModeStandard();
		Assert.True(Hand.Find("bContinue").GetComponent<UnityEngine.UI.Button>().interactable);
		menu.GetComponent<ButtonsBattleMode>().ModeDuel();
		Assert.False(Hand.Find("bContinue").GetComponent<UnityEngine.UI.Button>().interactable);
		menu.GetComponent<ButtonsBattleMode>().ModeStandard();
		menu.GetComponent<ButtonsBattleMode>().Continue();
		Program.Wait(0.2f);
		Assert.Equal("CPU_Challenge", Application.loadedLevelName);
		Assert.Equal(3, CPUGameController.round);
		Assert.Equal(4, CPUGameController.enemyLevel);
		Assert.Equal(2, CPUGameController.gameType);
	}
}

public class MenuTests
{
	[Fact]
	public void BackFromTheBattleMenuReturnsToTheMainScreen()
	{
		Hand.Load("MainMenu");
		GameObject menu = Hand.Find("BattleMenu");
		Hand.Find("mainScreen").SetActive(false);
		menu.SetActive(true);
		ButtonsBattleMode battle = menu.GetComponent<ButtonsBattleMode>();
		battle.ModeStandard();
		Program.Wait(1);
		Assert.Equal(-444, Hand.Find("battleRoot").transform.localPosition.x, 0);
		battle.Back();
		Program.Wait(1);
		Assert.Equal(0, Hand.Find("battleRoot").transform.localPosition.x, 0);
		Assert.True(menu.activeSelf);
		battle.Back();
		Assert.True(menu.activeSelf);
		Assert.False(Hand.Find("mainScreen").activeSelf);
		Hand.Find("screenAnimator").GetComponent<AnimationSwitch>().SwitchScreen();
		Assert.False(menu.activeSelf);
		Assert.True(Hand.Find("mainScreen").activeSelf);
	}

	[Fact]
	public void MenuStringsFollowARussianSystem()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
		try
		{
			Hand.Load("MainMenu");
			Assert.Equal("Классика", Hand.Find("tClassic").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal("Очки: ", Hand.Find("tScore").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal("Комбо x3", Hand.Find("tComboX3").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal("Пешки", Hand.Find("tTitle").GetComponent<TextMesh>().text);
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}
}
