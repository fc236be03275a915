/*
 * Hands this scene's music or sound-effects button and its image to the Backgroundmusic singleton,
 * then has the singleton update that button's muted state.
 */
using UnityEngine;
using UnityEngine.UI;

public class  AssingButton : MonoBehaviour 
{	
	public Button ButtonToAssing;
    public Image ButtonImage;

    private Backgroundmusic BMusic;

    public enum ButtonType
	{
		Music, Sfx
	}

	public ButtonType ThisButton;
		
	void Awake () 
	{
		// This runs in Awake, so if no Backgroundmusic instance exists by then, nothing is
		// assigned.
		if (Backgroundmusic.Instance) 
		{
			BMusic = Backgroundmusic.Instance;

			switch (ThisButton) 
			{
				case ButtonType.Music:

				BMusic.MusicButton = ButtonToAssing;
                BMusic.MusicButtonImage = ButtonImage;
					BMusic.CheckIfMusicHasBeenMuted ();
				break;

				case ButtonType.Sfx:

				BMusic.SfxButton = ButtonToAssing;
                BMusic.SfxButtonImage = ButtonImage;
					BMusic.CheckIfSfxHasBeenMuted ();
				break;
				
				default:
				break;
			}
		}		

	}
	

}
