using System.Linq;
using UnityEngine;
using Xunit;

public class GameDataTests
{
	[Fact]
	public void LocalizationGivesMiscStringsInEnglishAndRussian()
	{
		Assert.Equal("Score: ", Localization.SwitchLang("Misc", "tScore", "en"));
		Assert.Equal("Очки: ", Localization.SwitchLang("Misc", "tScore", "ru"));
		Assert.Null(Localization.SwitchLang("Misc", "noSuchId", "en"));
	}

	[Fact]
	public void SetCoordsPlacesLevelPawnsAndInstantiatesPlayers()
	{
		GameObject prefab = null;
		Engine.Load(() => {
			for (int i = 1; i <= 5; i++) new GameObject("Pawn" + i);
			prefab = Player.Prefab(new GameObject("P1Prefab"));
		});
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
		try
		{
			SetCoordsXML.SetCoordsFromXML(3);
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(new Vector3(1.41f, 0.5f, 5.63f), GameObject.Find("Pawn1").transform.position);
		Assert.Equal(new Vector3(3.89f, 0.5f, 1.78f), GameObject.Find("Pawn5").transform.position);

		SetCoordsXML.SetCoordsFromXML(2, prefab, "Player");
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		Assert.Equal(3, players.Length);
		Assert.Contains(players, p => p.transform.position == new Vector3(0, 0.5f, -5.6f));
		Assert.All(players, p => Assert.Equal(270, p.transform.eulerAngles.x, 2));
	}
}

public class QuestPieceTests
{
	// a control that counts what the target asks of it
	class Gate : MonoBehaviour, IButton
	{
		public int actions, recoils;
		public void Action() { actions++; }
		public void Action(float p) { actions++; }
		public void Recoil() { recoils++; }
	}

	[Fact]
	public void LeftBaffleTurnsToItsNegativeAngleAndStops()
	{
		aBaffle baffle = null;
		Engine.Load(() => {
			GameObject go = new GameObject("Baffle");
			go.transform.eulerAngles = new Vector3(90, 0, 0);
			baffle = go.AddComponent<aBaffle>();
			baffle.leftRotate = true;
		});
		baffle.Action();
		Program.Wait(1);
		Assert.Equal(315, baffle.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void TargetHeldHalfASecondActsAndLeavingRecoils()
	{
		Gate gate = null;
		Rigidbody pawn = null;
		Engine.Load(() => {
			gate = new GameObject("Gate").AddComponent<Gate>();
			GameObject target = new GameObject("Target");
			target.AddComponent<Renderer>();
			target.AddComponent<BoxCollider>().isTrigger = true;
			target.AddComponent<aTarget>().control = gate.gameObject;
			GameObject p = new GameObject("Pawn");
			p.tag = "Player";
			p.transform.position = new Vector3(0, 0, -3);
			p.AddComponent<SphereCollider>();
			pawn = p.AddComponent<Rigidbody>();
			pawn.useGravity = false;
		});
		pawn.velocity = new Vector3(0, 0, 10);
		Program.Wait(0.25f);
		pawn.velocity = Vector3.zero;
		Program.Wait(0.3f);
		Assert.Equal(0, gate.actions);
		Program.Wait(0.3f);
		Assert.Equal(1, gate.actions);

		pawn.velocity = new Vector3(0, 0, 10);
		Program.Wait(0.5f);
		Assert.Equal(1, gate.recoils);
	}
}
