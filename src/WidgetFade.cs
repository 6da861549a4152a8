using UnityEngine;

/// <summary>
/// The curtain between two menus. ShowFade brings visibilityIv from 1 down to 0 (the old menu's
/// visibility), the loading state then holds until HideFade, which brings it back up to 1 (the new
/// menu's visibility) and returns to the clear state. NONE switches at once, without the curtain.
/// </summary>
public class WidgetFade : MonoBehaviour
{
	enum FadeState { CLEAR, FADE_OUT, LOADING, FADE_IN }

	/// <summary>
	/// At 4 per second each half of a switch takes a quarter second.
	/// </summary>
	const float FADE_SPEED = 4f;

	public float visibilityIv = 1f;

	FadeState state = FadeState.CLEAR;

	bool useCurtain;

	GameObject curtain;

	Material curtainMaterial;

	public void BuildWidget() {
		// 2 units in front of the menu camera, nearer than any menu element (MenuBase.UI_DIST), a
		// quad 20 units wide covers every field of view below 157 degrees.
		curtain = PolyCreator.CreateQuadPoly( GemMaterial.ICONS_DARKER );
		curtain.transform.parent = transform;
		curtain.transform.localPosition = new Vector3( 0, 0, 2f );
		curtain.transform.localRotation = Quaternion.identity;
		curtain.transform.localScale = 20f * Vector3.one;

		// Its own copy, so darkening the curtain leaves the shared icon material untouched.
		curtainMaterial = curtain.GetComponent<MeshRenderer>().material;
		curtain.SetActive( false );
	}

	public void ShowFade( MenuRoot.PanelTransitions transition ) {
		useCurtain = transition != MenuRoot.PanelTransitions.NONE;
		if( useCurtain ) state = FadeState.FADE_OUT;
		else {
			visibilityIv = 0;
			state = FadeState.LOADING;
		}
		curtain.SetActive( useCurtain );
	}

	public void HideFade() {
		if( useCurtain ) state = FadeState.FADE_IN;
		else {
			visibilityIv = 1;
			state = FadeState.CLEAR;
		}
	}

	public void FadeRoutine( float dt ) {
		if( state == FadeState.FADE_OUT ) {
			visibilityIv -= FADE_SPEED * dt;
			if( visibilityIv <= 0 ) {
				visibilityIv = 0;
				state = FadeState.LOADING;
			}
		}
		else if( state == FadeState.FADE_IN ) {
			visibilityIv += FADE_SPEED * dt;
			if( visibilityIv >= 1 ) {
				visibilityIv = 1;
				state = FadeState.CLEAR;
				curtain.SetActive( false );
			}
		}
		// The curtain is opaque while the menus are hidden and clear while they are shown.
		curtainMaterial.color = new Color( 0, 0, 0, 1 - visibilityIv );
	}

	public bool IsLoadingState() {
		return state == FadeState.LOADING;
	}

	public bool IsClearState() {
		return state == FadeState.CLEAR;
	}
}
