using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the options button. Its option buttons slide out above it when opened and back into it
/// when closed; closed, they are hidden.
/// </summary>
public class WidgetOptions : MonoBehaviour
{
	/// <summary>
	/// Gap between stacked options, along the menu camera's up.
	/// </summary>
	const float OPTION_STEP = 1.3f;

	List<Button3D> options = new List<Button3D>();

	bool opened;

	/// <summary>
	/// 0 closed, 1 fully out. At 4 per second a slide takes a quarter second.
	/// </summary>
	float openIv;

	public void AddOption( Button3D option ) {
		options.Add( option );
		option.gameObject.SetActive( false );
	}

	public void ToggleOptions() {
		opened = !opened;
	}

	/// <summary>
	/// Closes the options at once, so a menu always opens with them hidden.
	/// </summary>
	public void ResetOptions() {
		opened = false;
		openIv = 0;
		UpdateOptions( 0 );
	}

	public void UpdateOptions( float dt ) {
		openIv += ( opened ? 4f : -4f ) * dt;
		if( openIv > 1 ) openIv = 1;
		else if( openIv < 0 ) openIv = 0;

		for( int i = 0; i < options.Count; i++ ) {
			options[i].gameObject.SetActive( openIv > 0 );
			options[i].transform.position = transform.position + openIv * ( i + 1 ) * OPTION_STEP * GameMaster.Instance.MenuCamera.transform.up;
		}
	}
}
