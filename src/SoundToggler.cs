using UnityEngine;

/// <summary>
/// The on and off icons of a music or sound button: shows the one that matches the Sounds switch.
/// </summary>
public class SoundToggler
{
	public enum SoundType { MUSIC, SFX }

	SoundType type;

	GameObject onIcon;

	GameObject offIcon;

	public SoundToggler( SoundType type, GameObject onIcon, GameObject offIcon ) {
		this.type = type;
		this.onIcon = onIcon;
		this.offIcon = offIcon;
	}

	public void UpdateToggler() {
		bool on = type == SoundType.MUSIC ? Sounds.instance.playMusic : Sounds.instance.playSound;
		onIcon.SetActive( on );
		offIcon.SetActive( !on );
	}
}
