/*
 * Turns pointer input into piece and tool actions. ProcessInput maps InputState.primPress to press
 * start (-1), hold (-2) and release (1). Raycast hits resolve to meshes through meshDictionary,
 * which InitMeshDictionary fills from InlayMesh.Meshes, so it must be rebuilt after meshes are
 * created. One piece or one tool is selected at a time. On release, the piece is placed, burned,
 * stored or sent back through PuzzleInlay.
 */
using System.Collections.Generic;
using UnityEngine;

public class TouchControl : IInput
{
	private PuzzleInlay game;
	/// <summary>
	/// Keys are RootObjects, so only a hit whose collider sits on a mesh's root object matches.
	/// </summary>
	Dictionary<GameObject, InlayMesh> meshDictionary = new Dictionary<GameObject, InlayMesh>();

	public InlayPiece selectedPiece;
	private InlayTool selectedTool;

	public TouchControl(PuzzleInlay game)
	{
		this.game = game;
	}

	public void ClearMeshDictionary()
	{
		meshDictionary.Clear();
		selectedPiece = null;
	}

	public void InitMeshDictionary()
	{
		meshDictionary.Clear();
		for (int i = 0; i < InlayMesh.Meshes.Count; i++)
		{
			InlayMesh mesh = InlayMesh.Meshes[i];
			if (mesh.RootObject != null)
			{
				meshDictionary[mesh.RootObject] = mesh;
			}
		}
	}

	public InlayMesh GetClosestSelection()
	{
		if (InputState.hitTable != null)
		{
			// Returns the first registered object in hitTable order, so the hit order decides
			// which mesh wins when several overlap.
			for (int i = 0; i < InputState.hitTable.Count; i++)
			{
				GameObject hitGameObject = InputState.hitTable[i].transform.gameObject;
				if (meshDictionary.ContainsKey(hitGameObject))
				{
					return meshDictionary[hitGameObject];
				}
			}
		}
		return null;
	}

	public void ClearPieceSelection()
	{
		if (selectedPiece != null)
		{
			selectedPiece.Released();
			selectedPiece.ClearSelection();
			selectedPiece = null;
		}
	}

	public void ClearToolSelection()
	{
		if (selectedTool != null)
		{
			selectedTool.ReturnTool();
			selectedTool = null;
		}
	}

	public void ProcessInput()
	{
		if (InputState.primPress == -1)
		{
			Pressed();
		}
		else if (InputState.primPress == -2)
		{
			Pressing();
		}
		else if (InputState.primPress == 1)
		{
			Released();
		}
	}

	private void Pressed()
	{
		InlayMesh selObj = GetClosestSelection();
		InlayPiece selPiece = selObj as InlayPiece;
		InlayTool selTool = selObj as InlayTool;

		InlayChest chest = selObj as InlayChest;

		// Pressing the chest over its stored piece selects that piece instead of the chest.
		if (chest != null && chest.GetChestPiece() != null
			&& InputState.IsMouseOver(chest.GetChestPiece().RootObject))
		{
			selPiece = chest.GetChestPiece();
		}

		if (selPiece != null)
		{
			if (selectedPiece != null && selPiece != selectedPiece)
			{
				game.ReturnPiecesToOrigin();
			}
			// Picking up a placed piece removes it from the board first, so its cells count as
			// empty again while it is dragged.
			if (selPiece != selectedPiece)
			{
				Sounds.PlaySound(Sound.PIECE_PICKUP);
				if (selPiece.PlacementShape != null)
				{
					selPiece.PlacementShape.PieceRemoved(selPiece);
				}
			}

			selectedPiece = selPiece;
			selectedPiece.Pressed();
			game.UpdateEnigmaCounters();
			game.widgetOffset.TrackPiece(InputState.worldPos, selectedPiece);
		}
		else if (selTool != null)
		{
			// A tool with no uses left cannot be picked. Taking one drops any piece selection and
			// sends pieces home.
			if (selTool.ToolCount > 0)
			{
				ClearPieceSelection();
				game.ReturnPiecesToOrigin();
				selectedTool = selTool;
				Sounds.PlaySound(Sound.TOOL_PICKUP);
			}
		}
	}

	private void Pressing()
	{
		if (selectedPiece != null)
		{
			if (InputState.altPress == 1)
			{
				selectedPiece.Rotate();
			}
			selectedPiece.PressingLocalPosition = GameRoot.Instance.GetMouseLocalPos();

			game.InlayShape.Painter.ClearHighlight();
			game.InlayShape.Painter.UpdateHighlight(selectedPiece);

			// Hovering over the furnace always hints storing, but the chest hints only for
			// one-cell pieces.
			bool hintStore = false;
			if (IsOverFurnace())
			{
				if (game.InlayFurnace.IsFurnaceBurning()) game.InlayFurnace.PieceOverFurnace(selectedPiece);
				hintStore = true;
			}
			else
			{
				if (game.InlayFurnace != null) game.InlayFurnace.FurnaceClear();
			}

			// Only one-cell pieces are storable
			if (IsOverChest() && selectedPiece.Pattern.rawName.Equals(PieceId.one))
			{
				hintStore = true;
			}
			selectedPiece.Storing = hintStore;

			game.UpdateEnigmaCounters();
			game.widgetOffset.TrackPiece(InputState.worldPos, selectedPiece);
		}
		else if (selectedTool != null)
		{
			selectedTool.SetSelectedLocalPosition(GameRoot.Instance.GetMouseLocalPos());

			// Find out what is under the tool
			InlayPiece pieceUnder = null;
			// The tool targets the first deck piece that is shown, not broken and hit by its
			// pointer ray. It also records the board cell under the same ray.
			for (int i = 0; i < game.piecesDeck.Count; i++)
			{
				if (game.piecesDeck[i].IsMeshActive() && !game.piecesDeck[i].Broken
					&& game.piecesDeck[i].Targeter.CheckRayCollision(selectedTool.GetPointerRay()))
				{
					pieceUnder = game.piecesDeck[i];
					break;
				}
			}

			selectedTool.PieceUnder = pieceUnder;

			selectedTool.CoordUnder = game.InlayShape.Targeter.CheckRayCollision(selectedTool.GetPointerRay());
		}
	}

	private void Released()
	{
		game.InlayShape.Painter.ClearHighlight();

		// A held tool runs before any piece handling, then returns and is deselected.
		if (selectedTool != null)
		{
			selectedTool.ExecuteTool();
			ClearToolSelection();
		}

		if (selectedPiece != null)
		{
			selectedPiece.Storing = false;
			selectedPiece.Released();
			// Release tries these in order: place on the board, burn in a lit furnace, then store
			// in an accepting chest. If none applies, a click rotates the piece; otherwise it
			// moves home only if close to it.
			if (game.InlayShape.PiecePlace(selectedPiece))
			{
				game.PiecePlaced(selectedPiece);
				ClearPieceSelection();
			}
			else if (IsOverFurnace() && game.InlayFurnace.IsFurnaceBurning())
			{
				game.PieceBurn(selectedPiece);
				game.InlayFurnace.FurnaceBurnout();
				ClearPieceSelection();
			}
			else
			{
				if (IsOverChest() && game.InlayChest.PieceToChest(selectedPiece))
				{
					game.PieceStore(selectedPiece);
					ClearPieceSelection();
				}
				else if (InputState.clicked)
				{
					selectedPiece.Rotate();
				}
				else
				{
					selectedPiece.MoveToOriginIfClose();
				}
			}

			game.UpdateEnigmaCounters();
			game.widgetOffset.TrackPiece(InputState.worldPos, null);
		}
	}

	bool IsOverFurnace()
	{
		return (game.InlayFurnace != null) &&
			InputState.IsMouseOver(game.InlayFurnace.RootObject);
	}

	bool IsOverChest()
	{
		return (game.InlayChest != null) &&
			(InputState.IsMouseOver(game.InlayChest.RootObject)
			|| InputState.IsMouseOver(game.InlayChest.button.gameObject));
	}
}
