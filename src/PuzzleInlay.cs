/*
 * Runs one puzzle level: the board, the side widgets (rotate, furnace, chest, tool, points bar),
 * the hand of pieces and the score. The calls go in order: SetLevel picks the pattern and random
 * sources, LoadGame builds the meshes, StartGame fills the hand and slides everything in, and
 * ClearGameData tears it down once Cleanup is set. TouchControl reports player actions back
 * through PiecePlaced, PieceStore, PieceBurn and PieceBreak. Every path that frees a hand slot
 * ends in GenerateMissingPieces, which refills null slots. Enigma levels use a fixed hand with one
 * slot per AvailablePieces entry, and they use pointsDisplay as per-group counters instead of
 * floating scores.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleInlay : IUpdate, IVisibility
{
	public static int MAX_PIECES = 4;
	public const int MAX_SHAPE_TYPES = 3;

	public const int GAME_LAYER = 8;
	public const int BACK_LAYER = 9;

	public static int ONE_FREQUENCY = 25;
	public const int BONUS_TOOL_FREQ = 3;

	/// <summary>
	/// Set by the constructor, so the most recently constructed game is the one reached through
	/// Instance.
	/// </summary>
	public static PuzzleInlay Instance { get; set; }

	public TouchControl touchControl;
	public WidgetOffsetter widgetOffset;
	public WinRays winRays;

	public bool Cleanup { get; set; }
	public ShapePattern ShapePattern { get; set; }
	public InlayShape InlayShape { get; set; }
	public float GlobalScale { get; set; }
	public Vector3 GlobalRotation { get; set; }

	public InlayRotate InlayRotate { get; set; }
	public InlayFurnace InlayFurnace { get; set; }
	public InlayChest InlayChest { get; set; }
	public InlayTool InlayTool { get; set; }
	public InlayPointsBar InlayPointsBar { get; set; }

	private GameObject crystalCaves;
	private ParticleSystem placeParticles;
	private ParticleSystem winParticles;
	private ParticleSystem effectParticles;

	protected RandomString pieceRandom;
	protected RandomString tileRandom;

	/// <summary>
	/// Every piece CreatePiece makes is added to piecesDeck and stays there until ClearGameData;
	/// TouchControl scans it for the piece under a tool. A null entry in piecesHand is an empty
	/// slot waiting to be refilled.
	/// </summary>
	public List<InlayPiece> piecesDeck = new List<InlayPiece>();
	public List<InlayPiece> piecesHand = new List<InlayPiece>();
	/// <summary>
	/// Used as a rotating pool: a caller takes the first display, moves it to the end and reuses
	/// it, so the oldest display is always recycled first.
	/// </summary>
	public List<PointsDisplay> pointsDisplay = new List<PointsDisplay>();

	public bool ToolUsed { get; set; }

	protected bool gameStarted;

	private int _score;
	public int Score
	{
		get
		{
			return _score;
		}
		set
		{
			_score = value;
			// The points bar does not exist on enigma levels or before LoadGame, so the score is
			// then only stored.
			if (InlayPointsBar != null)
			{
				InlayPointsBar.SetPoints(_score);
			}
		}
	}

	public PuzzleInlay() : this(1, new Vector3(0, 0, 0))
	{

	}

	public PuzzleInlay(float globalScale, Vector3 globalRotation)
	{
		Instance = this;

		GlobalScale = globalScale;
		GlobalRotation = globalRotation;

		touchControl = new TouchControl(this);

		widgetOffset = ToolkitUtils.CreateScriptedObject<WidgetOffsetter>(
			GameRoot.Instance.transform, "WidgetOffset");
		widgetOffset.BuildWidget();
		widgetOffset.gameObject.SetActive(false);

		crystalCaves = ToolkitUtils.InstantiateResource("Prefabs/Crystal_Caves");
		crystalCaves.transform.parent = GameRoot.Instance.transform;
		crystalCaves.transform.localScale = 3.2f * Vector3.one;
		crystalCaves.transform.localPosition = new Vector3(0, -0.9f, 65f - 130);
		ToolkitUtils.ChangeLayer(crystalCaves, BACK_LAYER);

		placeParticles = ToolkitUtils.InstantiateResource("Particles/FX_Place").GetComponent<ParticleSystem>();
		placeParticles.transform.SetParent(GameRoot.Instance.transform);
		placeParticles.transform.localPosition = new Vector3(0, 0, 0);

		effectParticles = ToolkitUtils.InstantiateResource("Particles/FX_Effect").GetComponent<ParticleSystem>();
		effectParticles.transform.SetParent(GameRoot.Instance.transform);
		effectParticles.transform.localPosition = new Vector3(0, 0, 0);

		winParticles = ToolkitUtils.InstantiateResource("Particles/FX_Fire_02").GetComponent<ParticleSystem>();
		winParticles.transform.SetParent(GameRoot.Instance.transform);
		winParticles.transform.localPosition = new Vector3(0, 0, -1);

		winRays = new WinRays();

		// Enigma counters are indexed by group number (GetEnigmaIndex), so group numbers must stay
		// below this pool size of ten.
		for (int i = 0; i < 10; i++)
		{
			pointsDisplay.Add(new PointsDisplay());
		}

		Book.AddBook(new BookTraditional());
		Book.AddBook(new BookCharm());
		Book.AddBook(new BookEnigma());
	}

	public void SetLevel(ShapePattern levelPattern)
	{
		ShapePattern = levelPattern;
		pieceRandom = new RandomString(ShapePattern.AvailablePieces);
		// tileRandom becomes null when the pattern lists no tiles, not an empty generator.
		if (ShapePattern.AvailableTiles != null && ShapePattern.AvailableTiles.Length > 0)
		{
			tileRandom = new RandomString(ShapePattern.AvailableTiles);
		}
		else
		{
			tileRandom = null;
		}

		GameMaster.Instance.name = "GameMaster" + ShapePattern.TileCount;

		// Needs Book.currentBook to be set already. The books are added in the constructor.
		Book.currentBook.UpdatePage(levelPattern);

		if (ShapePattern.UseColors)
		{
			GemMaterial.Instance.RandomizeColors();
		}
	}

	/// <summary>
	/// Needs SetLevel first, because it reads ShapePattern. On enigma levels only the shape and the
	/// rotate button are built, so the other widgets stay null; ClearGameData nulls them between
	/// levels. Setting Score to 0 also resets the new points bar.
	/// </summary>
	public virtual void LoadGame()
	{
		if (!gameStarted)
		{
			InlayShape = new InlayShape(ShapePattern);
			InlayShape.RootScale = GlobalScale;
			InlayShape.RootRotation = GlobalRotation;

			InlayRotate = new InlayRotate();
			if (!ShapePattern.UseEnigma) InlayFurnace = new InlayFurnace();
			if (!ShapePattern.UseEnigma) InlayChest = new InlayChest(ShapePattern.Shape);
			if (!ShapePattern.UseEnigma) InlayTool = InlayTool.CreateInlayTool(Book.currentBook.Tool);
			if (!ShapePattern.UseEnigma) InlayPointsBar = new InlayPointsBar(Book.currentBook.Counting.GetMinScore(ShapePattern.MaxEst),
				Book.currentBook.Counting.GetMedScore(ShapePattern.MaxEst), ShapePattern.MaxEst);
			Score = 0;
		}
	}

	/// <summary>
	/// Needs LoadGame first, because InlayShape is used right away. gameStarted must be true before
	/// UpdateVisibility(0f), which does nothing otherwise; with iv 0 the widgets start 7 units
	/// below their resting places.
	/// </summary>
	public virtual void StartGame()
	{
		if (!gameStarted)
		{
			InlayShape.SetMeshActive(true);
			InlayShape.RootObject.transform.position = GameRoot.Instance.transform.position + new Vector3(0f, 0f, InlayShape.Z_OFFSET);
			if (InlayRotate != null)
			{
				InlayRotate.SetMeshActive(true);
			}
			if (InlayFurnace != null)
			{
				InlayFurnace.SetMeshActive(true);
			}

			if (InlayChest != null)
			{
				InlayChest.SetMeshActive(true);
				InlayChest.InitChestCount();
			}

			if (InlayTool != null)
			{
				InlayTool.SetMeshActive(true);
				InlayTool.InitToolCount();
			}

			if (InlayPointsBar != null)
			{
				InlayPointsBar.SetMeshActive(true);
			}

			if (ShapePattern.UseEnigma)
			{
				// Enigma hands get one slot per AvailablePieces entry, so GenerateMissingPieces
				// can fill slot i from entry i.
				for (int i = 0; i < ShapePattern.AvailablePieces.Length; i++)
				{
					piecesHand.Add(null);
				}
			}
			else
			{
				for (int i = 0; i < MAX_PIECES; i++)
				{
					piecesHand.Add(null);
				}
			}

			gameStarted = true;
			ToolUsed = false;

			GenerateMissingPieces();
			UpdateVisibility(0f);
		}
	}

	public void MyUpdate(float dt)
	{
		// Drives every registered InlayMesh, including the shape, the pieces and the widgets, so
		// per-frame work like the painter's runs from here.
		for (int i = 0; i < InlayMesh.Meshes.Count; i++)
		{
			InlayMesh.Meshes[i].MyUpdate(dt);
		}
		for (int i = 0; i < pointsDisplay.Count; i++)
		{
			pointsDisplay[i].UpdatePoints(dt);
		}

		winRays.UpdateRays(dt);
	}

	// Update the color of the counters
	public void UpdateEnigmaCounters()
	{
		// Assumes pieces with the same rawName sit next to each other in piecesHand, as
		// AvailablePieces lists them. Within each group, the first piece that is unplaced and not
		// being dragged is shown, and later unplaced ones are hidden. The group's counter shows
		// how many unplaced, unselected pieces are left, or the empty value when none are. For
		// example, with three squares where the first is placed: the second is shown, the third is
		// hidden, and the counter reads 2.
		if (!ShapePattern.UseEnigma) return;

		// e.g. red red red green red green red
		string lastEnigma = "none";
		int equalCount = 0;
		// Starts at -1 so the first name change moves it to 0. Each later change first writes out
		// the previous group's count before resetting.
		int counterId = -1;
		bool containsDeckPiece = false;

		for (int i = 0; i < piecesHand.Count; i++)
		{
			if (!piecesHand[i].Pattern.rawName.Equals(lastEnigma))
			{
				if (counterId >= 0)
				{
					if (equalCount == 0)
					{
						pointsDisplay[counterId].SetEmptyValue();
					}
					else
					{
						pointsDisplay[counterId].SetValue(equalCount);
					}
				}
				lastEnigma = piecesHand[i].Pattern.rawName;
				containsDeckPiece = false;
				equalCount = 0;
				counterId++;

				// A dragged piece that is not returning home is always shown and never counted, so
				// the counter excludes it.
				if (touchControl.selectedPiece == piecesHand[i] && !piecesHand[i].IsReturning())
				{
					piecesHand[i].SetMeshActive(true);
				}
				else if (piecesHand[i].PlacementCoords == null)
				{
					// if the pieces is not used show it on board
					piecesHand[i].SetMeshActive(true);
					containsDeckPiece = true;
					equalCount++;
				}
			}
			else
			{
				if (touchControl.selectedPiece == piecesHand[i] && !piecesHand[i].IsReturning())
				{
					piecesHand[i].SetMeshActive(true);
				}
				else if (piecesHand[i].PlacementCoords == null)
				{
					// if the pieces is not used show it on board
					if (!containsDeckPiece)
					{
						piecesHand[i].SetMeshActive(true);
						containsDeckPiece = true;
						equalCount++;
					}
					else
					{
						piecesHand[i].SetMeshActive(false);
						equalCount++;
					}
				}
			}
		}
		// The loop only writes a group when the next one starts, so the last group is written
		// here.
		if (counterId >= 0)
		{
			if (equalCount == 0)
			{
				pointsDisplay[counterId].SetEmptyValue();
			}
			else
			{
				pointsDisplay[counterId].SetValue(equalCount);
			}
		}
	}

	/// <summary>
	/// On colour levels the colour id comes from the key's colour character; otherwise the
	/// pattern's Mode is passed. InitRotation runs before the piece is registered in piecesDeck.
	/// </summary>
	public virtual InlayPiece CreatePiece(string pieceKey)
	{
		InlayPiece ret = null;

		ShapesOrganizer shapesOrganizer = Book.currentBook.GetShapeOrganizer(ShapePattern);
		if (ShapePattern.UseColors)
		{
			ret = new InlayPiece(shapesOrganizer.GetPieceData(pieceKey),
				GlobalScale, GlobalRotation,
				PiecePattern.GetColorId(shapesOrganizer.GetColorChar(pieceKey)));
		}
		else
		{
			ret = new InlayPiece(shapesOrganizer.GetPieceData(pieceKey),
				GlobalScale, GlobalRotation, ShapePattern.Mode);
		}

		ret.InitRotation();
		piecesDeck.Add(ret);
		return ret;
	}

	public void RotatePieces()
	{
		// A selected piece rotates alone. Without a selection, every unplaced hand piece and the
		// chest's piece rotate together.
		if (touchControl.selectedPiece != null) touchControl.selectedPiece.Rotate();
		else
		{
			for (int i = 0; i < piecesHand.Count; i++)
			{
				if (piecesHand[i].PlacementShape == null) piecesHand[i].Rotate();
			}

			if (InlayChest != null &&
				InlayChest.GetChestPiece() != null) InlayChest.GetChestPiece().Rotate();
		}
	}

	public void ReturnPiecesToOrigin()
	{
		for (int i = 0; i < piecesHand.Count; i++)
		{
			if (piecesHand[i] != null && piecesHand[i].PlacementShape == null)
			{
				piecesHand[i].ReturnToOrigin();
			}
		}

		if (InlayChest != null &&
			InlayChest.GetChestPiece() != null) InlayChest.GetChestPiece().ReturnToOrigin();
	}

	public void PiecePlaced(InlayPiece piece)
	{
		// The score is added before the completion check below, so IsSuccess sees this placement's
		// points.
		int placeScore = Book.currentBook.Counting.CountPlaceScore(InlayShape, piece);
		Score += placeScore;
		if (!ShapePattern.UseEnigma)
		{
			// Turning the collider off stops a placed piece from being picked up again on normal
			// levels. Enigma pieces stay pickable and keep their hand slot, so only the counters
			// are refreshed.
			piece.PieceCollider.enabled = false;
			PointsDisplay pd = pointsDisplay[0];
			pointsDisplay.RemoveAt(0);
			pointsDisplay.Add(pd);
			pd.FadePoints(piece.RootObject.transform.position + new Vector3(0, 1, 0), placeScore);
		}
		if (placeParticles.isPlaying)
		{
			placeParticles.Stop();
		}
		placeParticles.transform.position = piece.RootObject.transform.position - Vector3.forward * 5;
		placeParticles.Play();

		Sounds.PlaySound(Sound.PIECE_PLACED);
		Sounds.PlaySound(Sound.PIECE_CHARM);

		if (ShapePattern.UseEnigma)
		{
			UpdateEnigmaCounters();
		}
		else
		{
			RemoveDeckPiece(piece);
		}

		if (InlayFurnace != null) InlayFurnace.FurnaceRestore();

		int emptyCount = InlayShape.CountEmpty();
		// Board complete: on enigma levels the colliders are turned off, and on others the
		// remaining hand pieces are hidden. Then the counting rules pick the success or failure
		// panel.
		if (emptyCount == 0)
		{
			for (int i = 0; i < piecesHand.Count; i++)
			{
				if (ShapePattern.UseEnigma)
				{
					piecesHand[i].PieceCollider.enabled = false;
				}
				else
				{
					if (piecesHand[i] != null)
					{
						piecesHand[i].SetMeshActive(false);
					}
				}
			}
			if (Book.currentBook.Counting.IsSuccess(InlayShape, Score))
			{
				MenuRoot.Instance.SwitchPanel(Menu.COMPLETE, MenuRoot.PanelTransitions.NONE);
				winRays.ShowWinRays();
				if (!winParticles.isPlaying) winParticles.Play();
			}
			else
			{
				MenuRoot.Instance.SwitchPanel(Menu.FAILED, MenuRoot.PanelTransitions.NONE);
			}
		}
	}

	/// <summary>
	/// Frees the slot directly rather than through RemoveDeckPiece, so storing neither touches the
	/// chest nor sets ToolUsed.
	/// </summary>
	public void PieceStore(InlayPiece piece)
	{
		for (int i = 0; i < piecesHand.Count; i++)
		{
			if (piecesHand[i] == piece)
			{
				piecesHand[i] = null;
			}
		}

		GenerateMissingPieces();
	}

	public void PieceBreak(InlayPiece piece)
	{
		piece.Break();
		// A placed piece first frees its board cells, so CountEmpty counts them again.
		if (piece.PlacementShape != null)
		{
			piece.PlacementShape.PieceRemoved(piece);
		}

		RemoveDeckPiece(piece);

		Sounds.PlaySound(Sound.PICKAXE_BREAK);
	}

	public void PieceBurn(InlayPiece piece)
	{
		piece.Break();
		
		// Integer halving: a piece worth 5 points costs 2. The penalty floats up as a negative
		// number.
		int burnScore = piece.Pattern.points / 2;
		Score -= burnScore;
		PointsDisplay pd = pointsDisplay[0];
		pointsDisplay.RemoveAt(0);
		pointsDisplay.Add(pd);
		pd.FadePoints(piece.RootObject.transform.position + new Vector3(0, 1, 0), -burnScore);

		RemoveDeckPiece(piece);
		ToolUsed = true;
		Sounds.PlaySound(Sound.FIRE);
	}

	public void RemoveDeckPiece(InlayPiece piece)
	{
		for (int i = 0; i < piecesHand.Count; i++)
		{
			if (piecesHand[i] == piece)
			{
				piecesHand[i] = null;
			}
		}
		// Removing the chest's piece counts as using a tool, which sets ToolUsed.
		if (InlayChest != null &&
			InlayChest.GetChestPiece() == piece)
		{
			InlayChest.PieceRemove(piece);
			ToolUsed = true;
		}
		GenerateMissingPieces();
	}

	public void PlayEffectParticles(Vector3 worldPos)
	{
		if (effectParticles.isPlaying)
		{
			effectParticles.Stop();
		}

		effectParticles.transform.position = worldPos;
		effectParticles.Play();
	}

	public void FinishLevel()
	{
		int stars = Book.currentBook.Counting.GetStars(InlayShape, Score);
		// On colour levels only pieces with ColorId 1 receive the star paint.
		if (InlayShape.Pattern.UseColors)
		{
			List<InlayPiece> colorOnePieces = new List<InlayPiece>();
			for (int i = 0; i < InlayShape.PlacedPieces.Count; i++)
			{
				if (InlayShape.PlacedPieces[i].ColorId == 1)
				{
					colorOnePieces.Add(InlayShape.PlacedPieces[i]);
				}
			}
			InlayShape.Painter.PrizePaint(stars, colorOnePieces);
		}
		else
		{
			InlayShape.Painter.PrizePaint(stars, InlayShape.PlacedPieces);
		}
	}

	// iv from 0.0 to 1.0
	public void UpdateVisibility(float iv)
	{
		// Each widget sits range * (1 - iv) below its resting place: iv 1 is at rest, iv 0.5 is
		// 3.5 units down, and iv 0 is 7 units down. Negative iv is ignored. The points bar is
		// pinned to the top and does not slide.
		if (gameStarted && iv >= 0f)
		{
			float range = -7f;

			if (InlayRotate != null)
			{
				InlayRotate.RootObject.transform.localPosition = GameRoot.Instance.GetLocalBottom() +
					new Vector3(-4.8f, 1.25f, 0f) + new Vector3(0, range * (1f - iv), 0);
			}
			if (InlayFurnace != null)
			{
				InlayFurnace.RootObject.transform.localPosition = GameRoot.Instance.GetLocalBottom() +
					new Vector3(4.05f, 1.25f, 0f) + new Vector3(0, range * (1f - iv), 0);
			}
			if (InlayChest != null)
			{
				InlayChest.SetChestPosition(GameRoot.Instance.GetLocalBottom() +
					new Vector3(0.45f, 1.25f, 0f) + new Vector3(0, range * (1f - iv), 0));
			}
			if (InlayTool != null)
			{
				InlayTool.RootObject.transform.localPosition = GameRoot.Instance.GetLocalBottom() +
					new Vector3(-2.4f, 1.25f, 0f) + new Vector3(0, range * (1f - iv), 0);
			}
			if (InlayPointsBar != null)
			{
				InlayPointsBar.RootObject.transform.localPosition = GameRoot.Instance.GetLocalTop() +
					new Vector3(-0.15f * PointsBarCreator.PSIZE.x, -0.55f, 0f);
			}

			for (int i = 0; i < piecesHand.Count; i++)
			{
				if (piecesHand[i] != null && piecesHand[i].PlacementShape == null)
				{
					piecesHand[i].RootObject.transform.localPosition = piecesHand[i].HomePosition +
						new Vector3(0, range * (1f - iv), 0);
				}
			}

			if (ShapePattern.UseEnigma)
			{
				for (int i = 0; i < pointsDisplay.Count; i++)
				{
					// Counters are placed in world space, so the slide offset is scaled by
					// ROOT_SCALE to match the local slide of the pieces.
					pointsDisplay[i].pointsRoot.transform.position = pointsDisplay[i].pointsStart +
						GameRoot.ROOT_SCALE * (new Vector3(0f, range * (1f - iv), 0f));
				}
			}
		}
	}

	public void ClearGameData()
	{
		// Runs only when a game is started and Cleanup is set, and both flags are reset, so a
		// second call does nothing. Nulling the widgets keeps an earlier level's furnace, chest or
		// tool from carrying over into an enigma level.
		if (gameStarted && Cleanup)
		{
			InlayMesh.DestroyMeshes(null);
			for (int i = 0; i < pointsDisplay.Count; i++)
			{
				pointsDisplay[i].HidePoints();
			}
			piecesHand.Clear();
			piecesDeck.Clear();
			touchControl.ClearMeshDictionary();
			InlayRotate = null;
			InlayChest = null;
			InlayTool = null;
			InlayFurnace = null;
			InlayPointsBar = null;

			winRays.HideWinRays();
			if (winParticles.isPlaying)
			{
				winParticles.Stop();
			}

			gameStarted = false;
			Cleanup = false;
		}
	}

	private void GenerateMissingPieces()
	{
		for (int i = 0; i < piecesHand.Count; i++)
		{
			if (piecesHand[i] == null)
			{
				if (ShapePattern.UseEnigma)
				{
					// Enigma slot i is always refilled with the same AvailablePieces entry. Its
					// position comes from the group index: index 5 gives row 1 and col 2, so x =
					// -4.5 + 2 * 3 = 1.5 and y = 3.75 - 2.25 = 1.5. Each row is shifted one column
					// to the right.
					piecesHand[i] = CreatePiece(ShapePattern.AvailablePieces[i]);

					int index = GetEnigmaIndex(ShapePattern.AvailablePieces[i]);
					int row = index / 4;
					int col = (index % 4) + row;
					Vector3 startPos = GameRoot.Instance.GetLocalBottom() +
						new Vector3(-4.5f + col * (2 * 1.5f), 3.75f - (2.25f * row), 0f);
					piecesHand[i].InitPositionAndShow(startPos);

					pointsDisplay[index].FollowPoints(piecesHand[i].RootObject, 1);
				}
				else
				{
					string pieceId;
					// Once some score exists, DataStorage.CheckOneGenerator can force a one-cell
					// piece instead of the next random key.
					if (Score > 0 && DataStorage.CheckOneGenerator())
					{
						pieceId = PieceId.one;
					}
					else
					{
						pieceId = pieceRandom.GetNext();
					}
					piecesHand[i] = CreatePiece(pieceId);
					// Slots sit 3 units apart from x = -4.5, giving -4.5, -1.5, 1.5 and 4.5 for
					// the four default slots.
					piecesHand[i].InitPositionAndShow(GameRoot.Instance.GetLocalBottom() + new Vector3(-4.5f + i * (2 * 1.5f), 3.75f, 0f));
				}
			}
		}
		UpdateEnigmaCounters();
	}

	private int GetEnigmaIndex(string shape)
	{
		// Counts name changes before the first match, which gives the group number when identical
		// names are adjacent. For ["a","a","b","c"], "b" gives 1. A name that is not found gives
		// the last group's number.
		int index = 0;
		string lastShape = ShapePattern.AvailablePieces[0];
		for (int i = 0; i < ShapePattern.AvailablePieces.Length; i++)
		{
			if (!lastShape.Equals(ShapePattern.AvailablePieces[i]))
			{
				lastShape = ShapePattern.AvailablePieces[i];
				index++;
			}
			if (shape.Equals(ShapePattern.AvailablePieces[i])) break;
		}
		return index;
	}
}
