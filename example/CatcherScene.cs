using UnityEngine;

/// <summary>
/// The prize catcher: the scene "MomoCatcher" (no code names it; it is named after its GameState),
/// the prize card prefabs, the stage music, and the catcher HUD under the UIController prefab.
/// Eight cards stand in two rows (z 4 and 4.5, either side of the sorter's depth line) on a belt of
/// conveyor pieces, under a closed track whose x runs -2.5 to 2.5 and z 4 to 4.5; the cards are
/// 1.5 apart in x, so a 1-wide claw dropped anywhere on the track touches a card in each row.
/// </summary>
public static class CatcherScene
{
	static GameObject stageMusic;

	public static void Register()
	{
		Engine.RegisterScene("MomoCatcher", Scene);
		stageMusic = Build.Music("Prefabs/Music/CatcherMusic", "CatcherMusic");
		Prize("Prize_Artwork", CatcherPrize.PrizeType.Art);
		Prize("Prize_Music", CatcherPrize.PrizeType.Music);
		Prize("Prize_Token", CatcherPrize.PrizeType.Token);
	}

	/// <summary>The HUD: the machine's dialog, the token display (shown from the start) and the exit prompt.</summary>
	public static GameUI Hud(Transform controller)
	{
		CatcherHUD hud = Build.Add<CatcherHUD>("CatcherHUD", controller);
		Build.Text("Message", Build.Window<UIPopupWindow>("DialogWindow", hud.transform));
		UIWindow tokens = Build.Window<UIWindow>("TokenInfo", hud.transform, true);
		Build.Text("Tokens", tokens);
		Build.Text("Credits", tokens);
		Build.YesNo(hud.transform);
		return hud;
	}

	/// <summary>A prize card: a body and box at the root, and the card art (which wobbles when touched and is sorted) below.</summary>
	static void Prize(string name, CatcherPrize.PrizeType type)
	{
		GameObject prize = Engine.CreatePrefab(name);
		prize.tag = "MomoPrize";
		CatcherPrize card = prize.AddComponent<CatcherPrize>();
		card.prizeType = type;
		card.rotationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.5f, -1f), new Keyframe(0.75f, 0.5f), new Keyframe(1f, 0f));
		prize.AddComponent<Rigidbody>();
		prize.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.1f);
		CatcherSorter sorter = Build.Add<Renderer>("Card", prize.transform).gameObject.AddComponent<CatcherSorter>();
		sorter.sortHigh = 2;
		sorter.sortLow = 1;
		Engine.RegisterAsset("Prefabs/Catcher/" + name, prize);
	}

	static void Scene()
	{
		// Started here directly, the scene brings up the UIController that the menu would have.
		_ = UIController.Instance;
		QuadraticSpline track = Build.Add<QuadraticSpline>("Track");
		float[,] corners = { { -2.5f, 4f }, { 2.5f, 4f }, { 2.5f, 4.5f }, { -2.5f, 4.5f } };
		track.splinePoints = new Transform[4];
		for (int i = 0; i < 4; i++)
			track.splinePoints[i] = Point("Point" + i, track.transform, corners[i, 0], 3f, corners[i, 1]);

		CatcherTable table = Build.Add<CatcherTable>("CatcherTable");
		table.centerPieceAnim = Build.Add<Animator>("CenterPiece", table.transform);
		table.stageMusic = stageMusic;
		table.catcherLevel = 1;
		string[] ids = { "C21_COMIC001", "M01", "", "C21_COMIC002", "M21", "", "C21_COMIC003", "M02" };
		table.prizes = new CatcherTable.PrizeSlot[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			CatcherTable.PrizeSlot slot = new CatcherTable.PrizeSlot();
			slot.type = ids[i] == "" ? CatcherPrize.PrizeType.Token : ids[i][0] == 'M' ? CatcherPrize.PrizeType.Music : CatcherPrize.PrizeType.Art;
			slot.assetPath = ids[i];
			slot.point = Point("Slot" + i, table.transform, -2.25f + 1.5f * (i % 4), 1f, i < 4 ? 4f : 4.5f);
			table.prizes[i] = slot;
		}
		for (int row = 0; row < 2; row++)
			for (int i = 0; i <= 8; i++)
			{
				BoxCollider piece = Build.Add<BoxCollider>("Conveyor", table.transform);
				piece.gameObject.tag = "ConveyorPiece";
				piece.size = new Vector3(1f, 0.4f, 1f);
				piece.transform.position = new Vector3(-3f + 0.75f * i, 0.55f, 4f + 0.5f * row);
			}

		CatcherClaw claw = Build.Add<CatcherClaw>("Claw");
		claw.table = table;
		claw.spline = track;
		claw.startPoint = Point("StartPoint", null, 0f, 4f, 4.25f);
		claw.releasePoint = Point("ReleasePoint", null, 3.5f, 3f, 3.5f);
		claw.grabPoint = Build.Obj("GrabPoint", claw.transform, 0f, -0.5f).transform;
		claw.shadowRenderer = Build.Add<Renderer>("Shadow", claw.transform);
		claw.movementCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		Build.Add<Animator>("ClawModel", claw.transform);
		BoxCollider reach = claw.gameObject.AddComponent<BoxCollider>();
		reach.isTrigger = true;
		table.claw = claw;

		CatcherController controller = Build.Add<CatcherController>("_CatcherController");
		controller.claw = claw;
		controller.table = table;
	}

	static Transform Point(string name, Transform parent, float x, float y, float z)
	{
		Transform point = Build.Obj(name, parent).transform;
		point.position = new Vector3(x, y, z);
		return point;
	}
}
