/*
 * Drives the battle-mode menu. Choosing Standard or Duel shows that mode's panel, enables Continue
 * only when a saved round above 1 exists, and slides battleRoot left. Continue or a new game then
 * writes level settings into static CPUGameController fields and loads the Loading scene.
 * battleMode (0 none, 1 Standard, 2 Duel) picks the "Battle1" or "Battle2" PlayerPrefs prefix, and
 * Back uses it to choose between sliding back and leaving the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class ButtonsBattleMode : MonoBehaviour
{
	public Transform mainRoot;
	public Transform battleRoot;
	public Button bContinue;
	public GameObject tStandard;
	public GameObject tDuel;
	public MenuController menuController;
	/// <summary>
	/// Lerp factor shared by both scroll coroutines; each one resets it to 0 when it finishes.
	/// </summary>
	float counter;
	int battleMode;
	
	public virtual void ModeStandard()
	{
		tStandard.SetActive(true);
		tDuel.SetActive(false);
		bContinue.interactable = PlayerPrefs.GetInt("Battle1Round") > 1;
		battleMode = 1;
		StartCoroutine(ScrollRight());
	}
	
	public virtual void ModeDuel()
	{
		tStandard.SetActive(false);
		tDuel.SetActive(true);
		bContinue.interactable = PlayerPrefs.GetInt("Battle2Round") > 1;
		battleMode = 2;
		StartCoroutine(ScrollRight());
	}
	
	public virtual void Continue()
	{
		if (battleMode == 1)
		{
			CPUGameController.enemyLevel = PlayerPrefs.GetInt("Battle1EnemyLevel");
			CPUGameController.playerLevel = PlayerPrefs.GetInt("Battle1PlayerLevel");
			CPUGameController.round = PlayerPrefs.GetInt("Battle1Round");
			CPUGameController.gameType = PlayerPrefs.GetInt("Battle1Type");
		}
		if (battleMode == 2)
		{
			CPUGameController.enemyLevel = PlayerPrefs.GetInt("Battle2EnemyLevel");
			CPUGameController.playerLevel = PlayerPrefs.GetInt("Battle2PlayerLevel");
			CPUGameController.round = PlayerPrefs.GetInt("Battle2Round");
			CPUGameController.gameType = PlayerPrefs.GetInt("Battle2Type");
		}
		CPUGameController.logicNum = battleMode;
		GameController.levelName = "CPU_Challenge";
		Application.LoadLevel("Loading");
	}
	
	public virtual void NewGameEasy()
	{
		CPUGameController.logicNum = battleMode;
		CPUGameController.gameType = 1;
		// Builds keys such as "Battle1EnemyLevel", the same ones Continue reads, so a new game
		// overwrites this mode's saved progress.
		PlayerPrefs.SetInt("Battle" + battleMode
			+ "EnemyLevel", 1);
		PlayerPrefs.SetInt("Battle" + battleMode
			+ "PlayerLevel", 1);
		PlayerPrefs.SetInt("Battle" + battleMode
			+ "Round", 1);
		PlayerPrefs.SetInt("Battle" + battleMode
			+ "Type", 1);
		CPUGameController.round = 1;
		CPUGameController.playerLevel = 1;
		CPUGameController.enemyLevel = 1;
		GameController.levelName = "CPU_Challenge";
		Application.LoadLevel("Loading");
	}
	
	public virtual void NewGameHard()
	{
		CPUGameController.logicNum = battleMode;
		CPUGameController.gameType = 2;
		PlayerPrefs.SetInt("Battle" + battleMode
			+ "EnemyLevel", 1);
		PlayerPrefs.SetInt("Battle" + battleMode
			+ "PlayerLevel", 1);
		PlayerPrefs.SetInt("Battle" + battleMode
			+ "Round", 1);
		PlayerPrefs.SetInt("Battle" + battleMode
			+ "Type", 2);
		CPUGameController.round = 1;
		CPUGameController.playerLevel = 1;
		CPUGameController.enemyLevel = 1;
		GameController.levelName = "CPU_Challenge";
		Application.LoadLevel("Loading");
	}
	
	public virtual void Back()
	{
		// A nonzero mode means the mode panel is showing, so Back first slides it out; only from
		// the mode list does it pass control to the menu controller.
		if (battleMode > 0)
		{
			StartCoroutine(ScrollLeft(battleRoot));
			battleMode = 0;
		}
		else
		{
			menuController.ButtonBack();
		}
	}
	
	public virtual IEnumerator ScrollRight()
	{
		while (battleRoot.localPosition.x > -444)
		{
			counter += 5.0f;
			// Lerp clamps t at 1, so x reaches -444 only once Time.deltaTime * counter reaches 1;
			// at 60 fps counter must reach about 60, which takes 12 frames.
			battleRoot.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(-444, 0, 0), Time.deltaTime * counter);
			yield return null;
		}
		counter = 0;
	}
	
	public virtual IEnumerator ScrollLeft(Transform root)
	{
		while (root.localPosition.x < 0)
		{
			counter += 5.0f;
			// Lerps from the current position, so each frame closes a growing fraction of the gap,
			// and x lands on 0 once the factor reaches 1.
			root.localPosition = Vector3.Lerp(root.localPosition, Vector3.zero, Time.deltaTime * counter);
			yield return null;
		}
		counter = 0;
	}
}
