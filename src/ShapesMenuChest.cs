/*
 * Menu that shows a bonus chest for the current book's tool. Once the chest's collider is
 * disabled, it moves on to the next shape or the level list.
 */
using UnityEngine;

public class ShapesMenuChest : MenuBase
{
	private InlayBonusChest chestBonus;

	public ShapesMenuChest() : base() 
	{
		menuRoot.name = "MenuChest";
		UpdateVisibility (0);
	}

	public override void LoadMenu()
	{
		base.LoadMenu ();
		if(chestBonus == null) { chestBonus = new InlayBonusChest(); }
		chestBonus.ShowChest (Book.currentBook.Tool, new Vector3(0f, -7f, 0f));
	}

	public override void MyUpdate(float dt)
	{
		base.MyUpdate (dt);
		// Depends on LoadMenu having created chestBonus.
		if (!chestBonus.boxCollider.enabled) { FinishChesting (); }
	}

	public override void CleanupMenu ()
	{
		base.CleanupMenu ();

		chestBonus = null;
	}

	void FinishChesting()
	{
		// An ad postponed by the completion menu is flagged to play now.
		if (GameMaster.Instance.adController.PostponeAd) { GameMaster.Instance.adController.PlayPostponeAd = true; }

		ShapePattern shapePattern = Book.currentBook.NextShape (PuzzleInlay.Instance.ShapePattern);
		if(shapePattern == null) { MenuRoot.Instance.SwitchPanel (Menu.LEVELS, MenuRoot.PanelTransitions.FADE); }
		else { GameMaster.Instance.ShowGamePanel (shapePattern); }
	}
}
