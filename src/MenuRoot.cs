/*
 * Singleton that keeps the Menu-to-MenuBase registry and runs panel switches through a WidgetFade.
 * A switch hides the current menu during fade-out, cleans it up and loads the next one at the
 * loading state. It then waits a few updates and fades the next menu in. Input stays disabled from
 * SwitchPanel until that menu becomes current.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuRoot : MonoBehaviour, IUpdate
{

	public static MenuRoot Instance { get; set;}

	public static void AddMenu( Menu menu, MenuBase menuBase) {
		Instance.menuDictionary[menu] = menuBase;
	}

	/// <summary>
	/// A missing key is logged, and the indexer then throws KeyNotFoundException.
	/// </summary>
	public static MenuBase GetMenu( Menu menu) {
		if( !Instance.menuDictionary.ContainsKey(menu) ) {
			Debug.Log("[Error] Menu not set: " + menu );
		}
		return Instance.menuDictionary[menu];
	}

	public Menu		PreviousMenu { get; set; }

	private	MenuBase _currentMenu;

	public MenuBase CurrentMenu {
		get {
			return _currentMenu;
		}
		set { 
			_currentMenu = value;
			// Assigning a menu makes it fully visible at once.
			if (_currentMenu != null) _currentMenu.UpdateVisibility (1);	
		}
	}

	public WidgetFade 	WidgetFade { get; set;}

	public Dictionary<Menu, MenuBase> menuDictionary = new Dictionary<Menu, MenuBase>();

	public void InitInstance() {
		Instance = this;
	}

	public virtual MenuRoot BuildMenuWidget() {

		transform.SetParent( GameMaster.Instance.MenuCamera.transform );
		transform.localPosition = Vector3.zero;
		WidgetFade = ToolkitUtils.CreateScriptedObject<WidgetFade> ( transform, "FadeWidget" );
		WidgetFade.BuildWidget ();

		return this;
	}

	public void SwitchPanel( Menu menu, PanelTransitions transition ) {
		MenuBase showMenu = GetMenu ( menu );
		SwitchPanel ( showMenu, transition );
	}

	/// <summary>
	/// Each value is a distinct power of two.
	/// </summary>
	public enum PanelTransitions {
		NONE   = 1 << 0,
		FADE   = 1 << 1,
		LOADING = 1 << 2,
		DEFAULT = 1 << 3,
		REV_FADE = 1 << 4,
		RETRY = 1 << 5,
		SWITCH_OFF = 1 << 6,
		SHUTTER_LEFT = 1 << 7
	}

	MenuBase hideBase;

	MenuBase showBase;
	
	public void SwitchPanel( MenuBase showMenu, PanelTransitions transition )  {
		// A switch during another switch is only logged, and it overwrites the pending hide and
		// show menus.
		if (IsSwitchingPanels())
			Debug.Log ("[ERROR] Not allowed panel change");

		foreach( KeyValuePair<Menu, MenuBase> kv in menuDictionary) {
			// Reverse lookup, so PreviousMenu becomes the key under which the outgoing menu is
			// registered.
			if(kv.Value == CurrentMenu) PreviousMenu = kv.Key;
		}

		 
		hideBase = CurrentMenu;
		showBase = showMenu;

		WidgetFade.ShowFade(transition);

		GameMaster.Instance.InputEnabled = false;
		CurrentMenu = null;
		// The number of updates to wait in the loading state before fading in.
		tickDelay = 3;
	}


	int tickDelay;

	public virtual void MyUpdate( float dt )  {
		WidgetFade.FadeRoutine( dt );

		if (hideBase != null ) {

			hideBase.UpdateVisibility( WidgetFade.visibilityIv );

			if (WidgetFade.IsLoadingState()) {
				hideBase.CleanupMenu();
				hideBase = null;

				// The incoming menu is loaded while the screen is covered, right after the
				// outgoing one is cleaned up.
				if(showBase != null) showBase.LoadMenu();
			}
		}
		else if(showBase != null) {

			if (WidgetFade.IsLoadingState ()) {

				if( tickDelay > 0) {
					tickDelay--;
					return;
				}

				// Any postponed ad is played at this point, while the fade still covers the
				// screen.
				if (GameMaster.Instance.adController.PlayPostponeAd) {
					GameMaster.Instance.adController.JustPlayAd ();
				}

				WidgetFade.HideFade();				
			} else {
				showBase.UpdateVisibility( WidgetFade.visibilityIv );
				if(WidgetFade.IsClearState()) {
					CurrentMenu = showBase;
					showBase = null;
					CurrentMenu.SwitchFinish();

					GameMaster.Instance.InputEnabled = true;
				}
			}
		} 
		else if(CurrentMenu != null) {
			// Uses Time.deltaTime, not the dt passed in.
			CurrentMenu.MyUpdate( Time.deltaTime );
		}
	}

	public bool IsCurrentMenu( Menu menu ) {
		return CurrentMenu == GetMenu( menu );
	}

	public bool IsSwitchingPanels()	{
		return showBase != null || hideBase != null;
	}
}
