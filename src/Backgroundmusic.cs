/*
 * A single persistent music player plays background music through one AudioSource, switching among
 * the Songs clips with timed volume fades. It also drives the music and sound-effect mute toggles
 * through two exposed parameters on an AudioMixer. Fades are coroutines that change the volume
 * every 0.1 s. CallCoroutine tracks one coroutine at a time, while the KeepFadingIn and
 * KeepFadingOut flags let a newer fade end an older fade loop that is no longer tracked. Mute
 * toggles set the mixer to -80 or 0 dB and swap the button's sprites, and the Check methods
 * re-read the mixer to match a newly found button to it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Backgroundmusic : MonoBehaviour
{
    /// <summary>
    /// The first instance to run Awake claims this; any later copy destroys its own game object.
    /// </summary>
    public static Backgroundmusic Instance = null;

    public AudioMixer MainMixer;
    public AudioSource myAudioSource;

    /// <summary>
    /// Flipped only by PlayAndResume; the Check methods read the mixer value instead of this flag.
    /// </summary>
    public bool MuteMusic;
    public bool MuteSfx;
    public bool AudioBegin;

    /// <summary>
    /// Each fade clears the other's flag, so a fade loop that CallCoroutine no longer tracks still
    /// stops at its next step.
    /// </summary>
    bool KeepFadingIn;
    bool KeepFadingOut;

    [Header("Music Sprites")]
    public Sprite MusicMuteSprite;
    public Sprite MusicNonMuteSprite;
    public Sprite MusicMutedHightlight;
    public Sprite MusicNonMutedHighlight;

    [Header("Sound Effects Sprites")]
    public Sprite SfxMuteSprite;
    public Sprite SfxNonMuteSprite;
    public Sprite SfxMutedHighlightSprite;
    public Sprite SfxNonMutedHighlightSprite;

    public Button MusicButton;
    public Button SfxButton;
    public AudioClip[] Songs; //0 - MainMenu | 1 - Credits | 2 - Level Music

    public int songNum;
    public Image MusicButtonImage;
    public Image SfxButtonImage;

    /// <summary>
    /// Built once in Awake from the inspector sprites; the Check methods compare a button's
    /// highlightedSprite with these to tell which state it shows.
    /// </summary>
    SpriteState MusicMute;
    SpriteState MusicNonMute;
    SpriteState SfxMute;
    SpriteState SfxNonMute;

    /// <summary>
    /// The one coroutine CallCoroutine can stop; it is replaced on every call.
    /// </summary>
    Coroutine CurCoroutine = null;
    private void Awake() {
        if (Instance == null) {
            Instance = this;
        }
        else if (Instance != this) {
            Destroy(gameObject);
        }
        SetupMusicSpriteSet();
        SetupSfxSpriteSet();
    }

    void SetupMusicSpriteSet() {
        MusicMute = new SpriteState();
        MusicMute.highlightedSprite = MusicMutedHightlight;
        MusicMute.pressedSprite = MusicMutedHightlight;

        MusicNonMute = new SpriteState();
        MusicNonMute.highlightedSprite = MusicNonMutedHighlight;
        MusicNonMute.pressedSprite = MusicNonMutedHighlight;

    }
    void SetupSfxSpriteSet() {
        SfxMute = new SpriteState();
        SfxMute.highlightedSprite = SfxMutedHighlightSprite;
        SfxMute.pressedSprite = SfxMutedHighlightSprite;

        SfxNonMute = new SpriteState();
        SfxNonMute.highlightedSprite = SfxNonMutedHighlightSprite;
        SfxNonMute.pressedSprite = SfxNonMutedHighlightSprite;
    }

    void Start()
    {  // Don't destroy on scene switching, allows for smooth transition into other scene music
        DontDestroyOnLoad(gameObject);

        FadeInMainMenuMusic();
    }
    /// <summary>
    /// Stopping before swapping the clip makes the new clip start from its beginning.
    /// </summary>
    public void SetSong(AudioClip Song)
    {
        myAudioSource.Stop();
        myAudioSource.clip = Song;
        myAudioSource.Play();
    }

    public void FadeOutMainMenuMusic()
    { // Fade music if on level select
        if (myAudioSource.clip == Songs[0])
        {
            CallCoroutine(FadeOut(0.01f));
        }
    }
    public void FadeOutLevelMusic()
    {  // Fade music when ending level
        if (myAudioSource.clip == Songs[2])
        {
            CallCoroutine(FadeOut(0.01f));
        }
    }
    public void FadeInMainMenuFromCredtis()
    {
        CallCoroutine(FadeOutCreditsFadeInMenu());
    }

    /// <summary>
    /// Inside CallCoroutine, this body runs up to its first yield before StartCoroutine returns, so
    /// the fade-out is stored in CurCoroutine and then overwritten by this coroutine.
    /// </summary>
    public IEnumerator FadeOutCreditsFadeInMenu() {
        CallCoroutine(FadeOut(0.05f));

        // From the credits level of 0.125, two 0.05 steps leave about 0.025, where the fade-out
        // loop stops; FadeIn then clears KeepFadingOut.
        yield return new WaitForSeconds(0.25f);
        FadeInMainMenuMusic();
    }
    public void FadeInMainMenuMusic()
    {  // when menu is pressed
        SetSong(Songs[0]);
        CallCoroutine(FadeIn(0.05f, 0.2f));
    }
    public void FadeInCreditsMusic()
    {
        SetSong(Songs[1]);
        CallCoroutine(FadeIn(0.05f, 0.125f));
    }
    public void FadeInLevelsMusic()
    {  // when a level is selected
        SetSong(Songs[2]);
        CallCoroutine(FadeIn(0.01f, 0.045f));
    }

   
    public void PlayAndResume()
    {
        // Finds the button by tag when the reference is missing or its object was destroyed.
        if (!MusicButton) {
            MusicButton = GameObject.FindGameObjectWithTag("MusicButton").GetComponent<Button>();
            MusicButtonImage = MusicButton.GetComponent<Image>();
        }


        MuteMusic = !MuteMusic;
        if (MuteMusic)
        {
            SetMusicMutedSprites();
        }
        else if (!MuteMusic)
        {
            SetMusicNotMutedSprites();
        }
    }

    public void MuteSoundEffects() {
        if (!SfxButton) {
            SfxButton = GameObject.FindGameObjectWithTag("SfxButton").GetComponent<Button>();
            SfxButtonImage = SfxButton.GetComponent<Image>();
        }
        MuteSfx = !MuteSfx;
        if (MuteSfx) {
            SetSfxMutedSprites();
        } else if (!MuteSfx) {
            SetSfxNotMutedSprites();
        }
    }

    void SetMusicMutedSprites() {
        // -80 dB is the mixer's floor and silences the group; 0 dB leaves it unattenuated.
        MainMixer.SetFloat("MusicVolume", -80);
        MusicButton.spriteState = MusicMute;
        MusicButtonImage.sprite = MusicMuteSprite;
    }
    void SetMusicNotMutedSprites() {
        MainMixer.SetFloat("MusicVolume", 0);
        MusicButton.spriteState = MusicNonMute;
        MusicButtonImage.sprite = MusicNonMuteSprite;
    }

    void SetSfxMutedSprites() {
        MainMixer.SetFloat("SfxVolume", -80);
        SfxButton.spriteState = SfxMute;
        SfxButtonImage.sprite = SfxMuteSprite;
    }
    void SetSfxNotMutedSprites() {
        MainMixer.SetFloat("SfxVolume", 0);
        SfxButton.spriteState = SfxNonMute;
        SfxButtonImage.sprite = SfxNonMuteSprite;
    }

    public void CheckIfMusicHasBeenMuted()
    {
        if (!GetMusicButton()) return;

        float MusicMixerFloat = 5;
        // GetFloat returns false if the parameter isn't exposed, and then nothing changes; only
        // exactly -80 or 0 update the button.
        if (MainMixer.GetFloat("MusicVolume", out MusicMixerFloat)) { // make sure it gets the float and the position of the music button is in the scene

            if (MusicMixerFloat == -80) {
                // Compares the highlight sprite so the setter runs only when the button shows the
                // wrong state; the setter also writes the same mixer value again.
                if (MusicButton.spriteState.highlightedSprite != MusicMute.highlightedSprite) {
                    SetMusicMutedSprites();
                }
            }

            if (MusicMixerFloat == 0) {
                if (MusicButton.spriteState.highlightedSprite != MusicNonMute.highlightedSprite) {
                    SetMusicNotMutedSprites();
                }
            }
        }
    }
    /// <summary>
    /// Looks up the tagged button only when the reference is missing, taking its image from the
    /// button's targetGraphic.
    /// </summary>
    public bool GetMusicButton() {
        if (!MusicButton) {
            GameObject MusicButtonObj = GameObject.FindGameObjectWithTag("MusicButton");
            if (MusicButtonObj) {
                MusicButton = MusicButtonObj.GetComponent<Button>();
                if (MusicButton) {
                    MusicButtonImage = (Image)MusicButton.targetGraphic;
                }
                return true;
            }
        }
         // Uses UnityEngine.Object's bool conversion, which is false for a null or destroyed
         // button.
         return MusicButton;
    }

    public bool GetSfxButton() {
        if (!SfxButton) {
            GameObject SfxButtonObj = GameObject.FindGameObjectWithTag("SfxButton");
            if (SfxButtonObj) {
                SfxButton = SfxButtonObj.GetComponent<Button>();
                if (SfxButton) {
                    SfxButtonImage = (Image)SfxButton.targetGraphic;
                }
                return true;
            }
        }
         return SfxButton;
    }

    /// <summary>
    /// Works the same way as CheckIfMusicHasBeenMuted, using the SfxVolume parameter and the SFX
    /// sprites.
    /// </summary>
    public void CheckIfSfxHasBeenMuted()
    {
        if (!GetSfxButton()) return;

        float SfxMixerFloat = 5;
        if (MainMixer.GetFloat("SfxVolume", out SfxMixerFloat)) { // make sure it gets the float and the position of the sfx button is in the scene

            if (SfxMixerFloat == -80) {
                if (SfxButton.spriteState.highlightedSprite != SfxMute.highlightedSprite) {
                    SetSfxMutedSprites();
                }
            }

            if (SfxMixerFloat == 0) {
                if (SfxButton.spriteState.highlightedSprite != SfxNonMute.highlightedSprite) {
                    SetSfxNotMutedSprites();
                }
            }
        }
    }

  
    /// <summary>
    /// Adds Speed every 0.1 s up to MaxVolume; for example, the menu fade (0.05, 0.2) goes 0.05,
    /// 0.1, 0.15, 0.2 over about 0.4 s.
    /// </summary>
    public IEnumerator FadeIn(float Speed, float MaxVolume )
    {
        KeepFadingIn = true;
        KeepFadingOut = false;
        // Always starts from silence, whatever the current volume is.
        myAudioSource.volume = 0;
        float audioVolume = myAudioSource.volume;

        while (myAudioSource.volume < MaxVolume && KeepFadingIn )
        {
            audioVolume += Speed;
            // The clamp makes the last step land exactly on the cap, as with the level fade going
            // from 0.04 to 0.045.
            audioVolume = Mathf.Clamp(audioVolume, 0, MaxVolume);
            myAudioSource.volume = audioVolume;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Stops the tracked coroutine before starting the new one, so only one fade started here runs
    /// at a time.
    /// </summary>
    public void CallCoroutine(IEnumerator Method) {
            if (CurCoroutine != null) {
                StopCoroutine(CurCoroutine);
                CurCoroutine = StartCoroutine(Method);
            } else {
                CurCoroutine = StartCoroutine(Method);
            }
    }
    

    /// <summary>
    /// Subtracts Speed from the volume at the start of the fade every 0.1 s; with 0.01 a level
    /// volume of 0.045 takes four or five steps.
    /// </summary>
    public IEnumerator FadeOut(float Speed)
    {
        KeepFadingIn = false;
        KeepFadingOut = true;
        float audioVolume = myAudioSource.volume;

        // Ends once the volume is under one step, so a remainder smaller than Speed can stay.
        while (myAudioSource.volume >= Speed && KeepFadingOut)
        {
            audioVolume -= Speed;
            myAudioSource.volume = audioVolume;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
