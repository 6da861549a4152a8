/*
 * Base for 3D menus: owns a root object under MenuRoot and the shared chrome of page dots,
 * prev/next arrows, back/ok buttons, an exit confirmation and a sound options widget. Each piece
 * is built lazily by a property setter or a Build call. Every element is placed by LerpPos from a
 * camera viewport anchor, sliding in as MenuRoot drives UpdateVisibility from 0 to 1. Button
 * presses reach UpdateAction, which switches panels, changes page, toggles audio or runs the
 * two-press exit.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MenuBase : IInput, IAction , IUpdate, IVisibility {

	/// <summary>
	/// Distance along the camera's up axis that a vertically anchored element starts from when
	/// visibility is 0.
	/// </summary>
	public const float OFF_FAR = 5f;

	/// <summary>
	/// Depth from the menu camera at which viewport anchors are turned into world points.
	/// </summary>
	public const float	UI_DIST = 7f;

	private const float NUMBERS_PAGE_WIDTH = 5.2f;

	private const float NUMBERS_DOT_WIDTH = 0.47f;

	protected GameObject menuRoot;

	float visibility;

	float exitIv;

	List<Button3D>	pageButtons = new List<Button3D>();

	Button3D prevSign;

	Button3D nextSign;

	GameObject 		pageNumbers;

	GameObject[,]	pagesIndicators;

	int 			_maxPages;

	int 			_currentPage;

	WidgetOptions   widgetOptions;

	TextMeshPro 	exitMesh;

	SoundToggler musicToggler;

	SoundToggler soundToggler;

	/// <summary>
	/// MenuRoot.Instance must already be set, since the root object is parented to it here.
	/// </summary>
	public MenuBase() {
		menuRoot = new GameObject();
		menuRoot.transform.parent = MenuRoot.Instance.transform;
		menuRoot.transform.localPosition = Vector3.zero;
		menuRoot.name = "MenuComponent";

	}

	/// <summary>
	/// Setting this rebuilds the page dots for the new count and creates the arrows once.
	/// </summary>
	protected int MaxPages {
		get {
			return _maxPages;
		}
		set {
			_maxPages = value;
			BuildPageNumbers( _maxPages );
			BuildPrevNext();
		} 
	}

	/// <summary>
	/// Setting this refreshes the dot states and arrow visibility and then calls UpdatePage, so
	/// subclasses redraw on every page change.
	/// </summary>
	protected int CurrentPage {
		get {
			return _currentPage;
		}
		set {
			_currentPage = value;
			UpdatePageNumbers();
			UpdatePrevNext();
			UpdatePage();
		} 
	}

	Button3D buttonBack;

	Button3D buttonOk;

	Menu _backMenu;

	public Menu BackMenu{
		get{
			return _backMenu;
		}
		set{ 
			_backMenu = value;
			BuildBackButton(); 
		} 
	}

	Menu _okMenu;

	public Menu OkMenu{
		get{
			return _okMenu;
		}
		set{ 
			_okMenu = value;
			BuildOkButton(); 
		} 
	}

	/// <summary>
	/// At 0 the whole root is deactivated. Any other value reactivates it and repositions each
	/// built element, with the stored visibility used as the slide factor.
	/// </summary>
	public virtual void UpdateVisibility( float iv ){
		visibility = iv;
		if(iv == 0 ) menuRoot.gameObject.SetActive( false );
		else if(!menuRoot.gameObject.activeSelf) menuRoot.gameObject.SetActive( true );

		if( nextSign != null) LerpPos( nextSign.transform, 0, 0, new Vector3( 3.3f, 0, 0) );
		if( prevSign != null) LerpPos( prevSign.transform, 0, 0, new Vector3(-3.3f, 0, 0) );
		if( pageNumbers != null ) LerpPos( pageNumbers.transform, 0,-1, new Vector3( 0, 0.7f, 0) );
		if( buttonBack != null ) LerpPos( buttonBack.transform, -1,-1, new Vector3( 0.8f, 0.7f, 0) );
		if( buttonOk != null ) LerpPos( buttonOk.transform, 0,-1, new Vector3(0,0.7f,0) );
		if( widgetOptions != null ) LerpPos( widgetOptions.transform, -1,-1, new Vector3(0.8f,0.7f,0) );
		if( exitMesh != null ) LerpPos(exitMesh.transform, 0, 0, new Vector3(0,-3f,0) );
	}

	// 	VIRTUAL METHODS

	public virtual void LoadMenu(){
		ResetExitConfirmation();
		if(widgetOptions != null) widgetOptions.ResetOptions();
	}

	public virtual void SwitchFinish(){}

	public virtual void CleanupMenu(){
		PuzzleInlay.Instance.ClearGameData();
	}


	//  OVERRIDE METHODS
	public virtual void MyUpdate( float dt)
	{
		UpdateExitConfirmation( dt );

		if(widgetOptions != null ) widgetOptions.UpdateOptions( dt );
	}

	public virtual void ProcessInput(){

		// Only acts on the frame the primary press starts. A left swipe goes to the previous page,
		// and the sound plays only if the page changed.
		if( InputState.primPress == 1 )  {
			if( InputState.IsLeftSwipe()) {
				if(PrevPage()) Sounds.PlaySound( Sound.SLIDE_PAGE );
			}
			else if( InputState.IsRightSwipe()) {
				if(NextPage()) Sounds.PlaySound( Sound.SLIDE_PAGE );
			}
		}
	}

	public virtual void UpdateAction( Button3D button ){
		if(button.Action == Action.BACK ) MenuRoot.Instance.SwitchPanel( BackMenu, MenuRoot.PanelTransitions.FADE );
		else if(button.Action == Action.OK ) MenuRoot.Instance.SwitchPanel( OkMenu, MenuRoot.PanelTransitions.FADE );
		else if(button.Action == Action.PAGE ){ CurrentPage = button.Param; }
		else if(button.Action == Action.MENU_PREV ){ PrevPage(); }
		else if(button.Action == Action.MENU_NEXT ){ NextPage(); }
		else if(button.Action == Action.MUSIC) {
			Sounds.instance.ToggleMusic();

			soundToggler.UpdateToggler();
			musicToggler.UpdateToggler();
		}
		else if(button.Action == Action.SOUND) {
			Sounds.instance.ToggleSound();

			soundToggler.UpdateToggler();
			musicToggler.UpdateToggler();
		}
		else if(button.Action == Action.OPTIONS) {
			widgetOptions.ToggleOptions();
		}
		else if(button.Action == Action.EXIT ) {
			// The first EXIT press starts the confirmation at full strength, and a second press
			// while it is still showing quits.
			if(exitIv == 0) {
				exitIv = 1f;
				UpdateExitConfirmation(0);
			}
			else {
				Debug.Log("Bye bye...");
				Application.Quit();
			}
		}

		// Any other action cancels a pending exit confirmation.
		if( button.Action !=	Action.EXIT ) ResetExitConfirmation();
	}

	// 	INTERNAL METHODS

	public virtual void UpdatePage(){}


	public void LerpPos( Transform tr, int hCenter, int vCenter, Vector3 off){

		LerpScreenPosition( tr, hCenter, vCenter, off, UI_DIST );
	}

	/// <summary>
	/// hCenter and vCenter pick viewport 0, 0.5 or 1 for -1, 0 and 1, and off is added along the
	/// camera axes. With vCenter -1 and visibility 0 the element sits OFF_FAR below its anchor and
	/// reaches it at visibility 1; with vCenter 0 it never slides.
	/// </summary>
	private void LerpScreenPosition(Transform tr, int hCenter, int vCenter, Vector3 off, float zFar){
		float cx = 0;
		if(hCenter == 0)            cx = 0.5f;
		else if(hCenter == 1)       cx = 1;

		float cy = 0;
		if(vCenter == 0)            cy = 0.5f;
		else if(vCenter == 1)       cy = 1;

		Vector3 center = GameMaster.Instance.MenuCamera.ViewportToWorldPoint(new Vector3(cx, cy, zFar))
			+ off.x * GameMaster.Instance.MenuCamera.transform.right
			+ off.y * GameMaster.Instance.MenuCamera.transform.up
			+ off.z * GameMaster.Instance.MenuCamera.transform.forward;

		tr.position = Vector3.Lerp(
			center + vCenter * OFF_FAR * GameMaster.Instance.MenuCamera.transform.up,
			center,
			visibility);

	}

	public Button3D CreateIconButton( string icon, Action action) {
		Button3D btn = CreateStandardButton( "IconsPrefabs/" + icon, "Prefabs/Buttons/ButtonBack", action);
		btn.IconObject.transform.localScale = Button3D.ICON_SCALE ;
		return btn;
	}

	public Button3D CreatePrefabButton(string prefab, Action action )
	{
		return CreateStandardButton( null, prefab, action );
	}

	
	public Button3D CreateStandardButton( string icon, string back, Action action ){

		Button3D btn = Button3D.CreateIconButton( icon, back, this, action );
		btn.transform.parent = menuRoot.transform;
		btn.transform.localScale = Button3D.BUTTON_SCALE;
		return btn;
	}

	/// <summary>
	/// Keeps the page within 0..MaxPages-1 and reports whether it moved.
	/// </summary>
	protected bool NextPage(){
		if( CurrentPage < MaxPages - 1) {
			CurrentPage++;
			return true;
		}
		return false;
	}

	protected bool PrevPage(){
		if( CurrentPage > 0) {
			CurrentPage--;
			return true;
		}
		return false;
	}

	//	UPDATE
	protected void UpdatePrevNext(){
		if(nextSign != null) nextSign.gameObject.SetActive( CurrentPage < MaxPages - 1);
		if(prevSign != null) prevSign.gameObject.SetActive( CurrentPage > 0);
	}

	protected void UpdatePageNumbers() {

		if (pagesIndicators != null) {

			for (int i = 0; i < pagesIndicators.GetLength (0); i++) {
				// Column 0 is the clickable red dot, shown for every other page; column 1 is the
				// numbered dot, shown only for the current page.
				pagesIndicators [i, 0].gameObject.SetActive (i != CurrentPage);
				pagesIndicators [i, 1].gameObject.SetActive (i == CurrentPage);
			}
		}
	}
	//  EXIT STUFF

	void ResetExitConfirmation() {
		if( this.exitMesh != null) {
			exitIv = 0;
			this.exitMesh.color = new Color(0,0,0,0);
			this.exitMesh.gameObject.SetActive( false );
		}

	}

	void UpdateExitConfirmation( float dt )
	{
		if (exitMesh != null && exitIv > 0) {
			// exitIv falls 0.4 per second, so the prompt lasts 2.5 s. It stays at alpha 0.8 while
			// exitIv is above 0.5, then fades linearly: at 0.25 the alpha is 0.4.
			exitIv -= 0.4f * dt;

			if (exitIv <= 0)
				exitIv = 0;

			if (exitIv > 0.5f)
				exitMesh.color = new Color (0, 0, 0, 0.8f);
			else
				exitMesh.color = Color.Lerp( new Color (0, 0, 0, 0), new Color (0, 0, 0, 0.8f), exitIv / 0.5f);

			exitMesh.gameObject.SetActive(exitIv > 0f);
		}
	}

	//	BUILD

	void BuildBackButton() {
		if( buttonBack == null ) {
			buttonBack = CreateStandardButton( ShapesIcons.ICON_BACK, "Prefabs/Buttons/ButtonBack", Action.BACK);
			buttonBack.IconObject.transform.localScale = Button3D.ICON_SCALE;
			buttonBack.transform.localScale = Button3D.BUTTON_SCALE;
			buttonBack.SetKeyTrigger( KeyCode.Escape );
		}
	}

	void BuildOkButton() {
		if( buttonOk == null ) {
			buttonOk = CreateIconButton( "SI_TickIcon", Action.OK);
			buttonOk.IconObject.transform.localScale = Button3D.ICON_SCALE;
			buttonOk.transform.localScale = Button3D.BUTTON_SCALE;
			buttonOk.SetKeyTrigger( KeyCode.Escape );
		}
	}

	void BuildPrevNext() {
		// Both arrows are created together and only once; later MaxPages changes only toggle them.
		if( nextSign == null && prevSign == null ) {
			nextSign = CreateStandardButton( ShapesIcons.ICON_NEXT, "Prefabs/Buttons/ArrowStoneRight", Action.MENU_NEXT);
			nextSign.IconObject.transform.localScale = Button3D.ICON_SCALE;
			nextSign.transform.localScale = 1f * Button3D.BUTTON_SCALE;
			nextSign.SetKeyTrigger( KeyCode.RightArrow );
			nextSign.GetComponent<BoxCollider>().size = new Vector3(1.2f, 1.4f, 0.4f);
			nextSign.Sound = Sound.SLIDE_PAGE;

			prevSign = CreateStandardButton( ShapesIcons.ICON_PREV, "Prefabs/Buttons/ArrowStoneLeft", Action.MENU_PREV);
			prevSign.IconObject.transform.localScale = Button3D.ICON_SCALE;
		 	prevSign.transform.localScale = 1f * Button3D.BUTTON_SCALE;
			prevSign.SetKeyTrigger( KeyCode.LeftArrow );
			prevSign.GetComponent<BoxCollider>().size = new Vector3(1.2f, 1.4f, 0.4f);
			prevSign.Sound = Sound.SLIDE_PAGE;
		}
	}

	void BuildPageNumbers( int num ) {

		// A rebuild destroys the previous dot buttons and container first, so the page count can
		// change.
		if (pageNumbers != null) {
			for (int i = 0; i < pageButtons.Count; i++) {
				pageButtons [i].DestroyButton ();
			}
			pageButtons.Clear ();

			Object.Destroy (pageNumbers);
			pageNumbers = null;
		}

		if( pageNumbers == null ) {
			pageNumbers = new GameObject("PageNumbers");
			pageNumbers.transform.parent = menuRoot.transform;
			pageNumbers.transform.localPosition = Vector3.zero;
			pageNumbers.transform.localScale = 1.2f * Vector3.one;

			pagesIndicators = new GameObject[num, 2];

			for( int i = 0; i < num; i++) {
				pagesIndicators[i,0] = ToolkitUtils.InstantiateResource("Prefabs/SI_Symbol_Fullstop_Red");

				pagesIndicators[i,0].transform.parent = pageNumbers.transform;
				pagesIndicators[i,0].transform.localScale = 1.2f *  Vector3.one;
				// Dots are spaced NUMBERS_DOT_WIDTH apart with the last one at x = 2.6. For 3
				// pages the x values are 1.66, 2.13 and 2.6.
				pagesIndicators[i,0].transform.localPosition = new Vector3( 2.6f - NUMBERS_DOT_WIDTH * (num -1) + NUMBERS_DOT_WIDTH * i, 0, 0 );

				BoxCollider bcollider = pagesIndicators[i,0].gameObject.AddComponent<BoxCollider>();
				bcollider.size = new Vector3(0.4f, 0.9f, 0.14f);
				bcollider.center = new Vector3(-0.12f, -0.13f, 0 );

				Button3D btn = pagesIndicators[i,0].gameObject.AddComponent<Button3D>();
				btn.InitButton(Action.PAGE, this);
				// Param carries the page index, which UpdateAction assigns to CurrentPage on a
				// PAGE action.
				btn.Param = i;
				btn.Sound = Sound.SLIDE_PAGE;

				pageButtons.Add ( btn );

				pagesIndicators[i,1] = ToolkitUtils.InstantiateResource("IconsPrefabs/SI_Symbol_Fullstop");
				pagesIndicators[i,1].transform.parent = pageNumbers.transform;
				pagesIndicators[i,1].transform.localScale = 1.2f *  Vector3.one;
				// The numbered dot shares the red dot's position, so toggling the two swaps them
				// in place.
				pagesIndicators[i,1].transform.localPosition = pagesIndicators[i,0].transform.localPosition;
				ToolkitUtils.UpdateMaterial( pagesIndicators[i,1], ToolkitUtils.GetResourceMaterial("SimpleIcons2") );

				GameObject pageNumberText = IconTextCreator.CreateText ((i+1).ToString());
				pageNumberText.transform.parent = pagesIndicators [i, 1].transform;
				pageNumberText.transform.localScale = 0.3f * Vector3.one;
				pageNumberText.transform.localPosition = new Vector3 (-0.112f, -0.4f, 0f);
				ToolkitUtils.UpdateMaterial (pageNumberText, ToolkitUtils.GetResourceMaterial ("SimpleIcons2"));
			}

			LerpPos( pageNumbers.transform, 0, -1, new Vector3(0, 0.7f,0) );
		}
	}

	protected void BuildExit() {
		GameObject exitObj = new GameObject("ExitObject");
		exitObj.transform.parent = menuRoot.transform;

		// This button has no visible mesh and is bound to Escape, so Escape goes through the exit
		// confirmation.
		Button3D btn = exitObj.AddComponent<Button3D>();
		btn.InitButton(Action.EXIT, this);
		btn.SetKeyTrigger( KeyCode.Escape );

		exitMesh = ToolkitUtils.CreateTextMeshPro( menuRoot.transform, Texting.EXIT_CONFIRM );
		exitMesh.transform.localScale = 0.5f * Texting.SCALE;
		exitMesh.color = new Color(0,0,0, 0.8f);

		// The prompt starts hidden and only appears after the first EXIT action.
		ResetExitConfirmation();
	}

	protected void BuildOptions(){
		Button3D optionsHandler = CreateIconButton( "SI_SettingsIcon", Action.OPTIONS );
		// The options button hosts the WidgetOptions component, and the music and sound buttons
		// are registered as its options below.
		widgetOptions = optionsHandler.gameObject.AddComponent<WidgetOptions>();

		Button3D musicButton = CreateIconButton( "SI_MusicIcon", Action.MUSIC  );

		GameObject musicToggle = ToolkitUtils.InstantiateResource( "Prefabs/Buttons/MusicOff" );
		musicToggle.transform.parent = musicButton.transform;
		musicToggle.transform.localPosition = Vector3.zero;
		musicToggle.transform.localRotation = Quaternion.Euler( 0f, 180f, 0f );
		musicToggle.transform.localScale = Button3D.ICON_SCALE;

		// The off overlay is parented to the button and turned 180 degrees about Y; the toggler
		// gets it together with the button's second child.
		musicToggler = new SoundToggler( SoundToggler.SoundType.MUSIC , musicButton.transform.GetChild( 1 ).gameObject , musicToggle );

		Button3D soundButton = CreateIconButton( "SI_VolumeUpIcon", Action.SOUND  );

		GameObject soundToggle = ToolkitUtils.InstantiateResource( "Prefabs/Buttons/SoundOff" );
		soundToggle.transform.parent = soundButton.transform;
		soundToggle.transform.localPosition = Vector3.zero;
		soundToggle.transform.localRotation = Quaternion.Euler( 0f, 180f, 0f );
		soundToggle.transform.localScale = Button3D.ICON_SCALE;

		soundToggler = new SoundToggler( SoundToggler.SoundType.SFX , soundButton.transform.GetChild( 1 ).gameObject , soundToggle );

		widgetOptions.AddOption( musicButton );
		widgetOptions.AddOption( soundButton );

		if ( soundToggler != null ) soundToggler.UpdateToggler();
		if ( musicToggler != null ) musicToggler.UpdateToggler();
	}

}
