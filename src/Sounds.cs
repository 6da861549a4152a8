/*
 * Plays effect clips and fades music tracks, keeping the effect and music switches in PlayerPrefs.
 * SetSoundsToLoad sizes the clip arrays from path lists and LoadSounds fills one slot per call, so
 * loading can be spread over frames. PlayMusic only picks a track and sets musicChange;
 * UpdateMusic, called every frame, does the volume ramp, clip swap and stop.
 */
using UnityEngine;

/// <summary>
/// The first twenty names count 0 to 19, matching the order of the effect paths; the later names
/// reuse those numbers, so PIECE_PLACED and SHAPE_COMPLETE both play clip 4.
/// </summary>
public enum Sound : int{
    BLOCK_CREATED = 0, POOL_FILL, KINGDOM_FILL, BLOCK_REMOVED, SHAPE_COMPLETE, 
    MENU_PRESS,
    TRANSLATE_BLOCK, ROTATE_BLOCK,
    GAME_COMPLETE, GAME_DESTROY,
    STEAM_WIN, STEAM_LOSE, STEAM_LOOP,
    ROOM, CAMPFIRE, POTION,
    VAULT_OPEN, VAULT_FREE_PUZZLE, VAULT_FREE_MOVE, VAULT_FREE_END,
    SLIDE_PAGE = 1, PIECE_PLACED = 4, PIECE_PICKUP = 6, PIECE_ROTATION = 7, PICKAXE_BREAK = 8,
    TOOL_PICKUP = 9, FIRE = 12, LEVEL_COMPLETE = 13, LEVEL_COMPLETE_GOLD = 14, LEVEL_FAILED = 15,
    PIECE_CHARM = 17, LEVEL_SELECTION = 18, PIECE_BREAK = 19
}

public class Sounds : MonoBehaviour
{
    public static string SFX_KEY = "sound_sfx", MUSIC_KEY = "sound_music", INIT_KEY = "sound_init";
    public static Sounds instance;
    public AudioSource audioSource, musicSource;
    
    public AudioClip[] soundsPack;
    public AudioClip[] musicPack;
    /// <summary>
    /// Volume at the top of the fade; the volume is this times the fade level.
    /// </summary>
    public static float MAX_MUSIC_VOL = 1;

    private string[] soundFiles, musicFiles;
    private int loadingSounds, loadingMusic;
    
    public bool playSound = true;
    public bool playMusic = true;
    private int musicIdx = -1;

    /// <summary>
    /// musicChange: -2 fades out and then fades in musicIdx's clip, -1 fades out and stops, 0 is
    /// idle, 1 fades in; musicIv is the fade level from 0 to 1.
    /// </summary>
    private int musicChange = 0; //fade out, fade in
    private float musicIv = 0;

    public void InitInstance() {
        if (instance == null) {
            instance = this;
            LoadData();
            musicSource.volume = 0;
        }
    }

    public static void PlaySound(Sound sfx) {
        PlaySound((int) sfx);
    }

    public static void PlaySound(int id) {
        if (instance.playSound && id >= 0 && id < instance.soundsPack.Length) instance.audioSource.PlayOneShot(instance.soundsPack[id]);
    }

    /// <summary>
    /// Random.Range excludes max, so PlayMusic(2, 5, false) picks track 2, 3 or 4, and does nothing
    /// while one of those is already selected.
    /// </summary>
    public static void PlayMusic(int min, int max, bool reload) {
        if (instance.musicIdx < min || instance.musicIdx >= max || reload) PlayMusic(Random.Range(min, max));
    }

    public static void PlayMusic(int id)  {
        if (id >= 0 && id < instance.musicPack.Length) instance.PlaySelectedMusic(id);
    }

    public void SetSoundsToLoad(string[] soundFiles, string[] musicFiles) {
        this.soundFiles = soundFiles;
        this.musicFiles = musicFiles;
        loadingSounds = 0;
        loadingMusic = 0;

        musicPack = new AudioClip[musicFiles.Length];
        soundsPack = new AudioClip[soundFiles.Length];
    }

    public bool LoadSounds() {
        // Each call loads at most one clip and returns true; every music clip loads before the
        // first effect, and false comes only when both lists are done.
        if (musicFiles != null && loadingMusic < musicFiles.Length) {
            musicPack[loadingMusic] = (AudioClip)Resources.Load(musicFiles[loadingMusic]);
            loadingMusic++;
            return true;
        }
        else if (soundFiles != null && loadingSounds < soundFiles.Length){
            soundsPack[loadingSounds] = (AudioClip)Resources.Load(soundFiles[loadingSounds]);
            loadingSounds++;
            return true;
        }
        return false;
    }

    public void StopMusic()  {
        musicChange = -1;
    }

    public void ToggleSound() {
        playSound = !playSound;
        SaveData();
    }

    public void ToggleMusic() {
        playMusic = !playMusic;
        SaveData();
        // Replaying the current index fades the music out when it was just switched off; while
        // musicIdx is still -1, the range check skips it.
        PlayMusic(musicIdx);
    }

    private void PlaySelectedMusic(int idx) {
        musicIdx = idx;
        if (!playMusic) {
            musicChange = -1;
            return;
        }

        // A running fade or a playing clip leads to -2, so the old track fades out before the new
        // one starts; from silence the fade-in begins at once.
        if (musicChange != 0 || musicSource.isPlaying) musicChange = -2;
        else musicChange = 1;
    }

    public void UpdateMusic(float dt) {
        if (musicChange < 0) {
            // At 4 per second a full fade takes 0.25 s, which is at least 7 frames under
            // GameMaster's 0.04 s dt cap.
            musicIv -= 4f * dt;
            if (musicIv <= 0) {
                musicIv = 0;

                if (musicChange == -2) musicChange = 1;
                else musicChange = 0;

                if (musicSource.isPlaying) musicSource.Stop();
            }
            musicSource.volume = MAX_MUSIC_VOL * musicIv;
        }
        else if (musicChange > 0) {
            if (musicIv == 0) {
                musicSource.clip = musicPack[musicIdx];
                musicSource.Play();
            }

            musicIv += 4f*dt;
            if (musicIv >= 1) {
                musicIv = 1;
                musicChange = 0;
            }
            musicSource.volume = MAX_MUSIC_VOL * musicIv;
        }
    }

    private void LoadData() {
        // GetInt gives 0 for a missing key, so the first run stores both switches as on.
        if (PlayerPrefs.GetInt(INIT_KEY) == 0) {
            PlayerPrefs.SetInt(SFX_KEY, 1);
            PlayerPrefs.SetInt(MUSIC_KEY, 1);
            PlayerPrefs.SetInt(INIT_KEY, 1);
        }

        playSound = PlayerPrefs.GetInt(SFX_KEY) != 0;
        playMusic = PlayerPrefs.GetInt(MUSIC_KEY) != 0;
    }

    private void SaveData() {
        PlayerPrefs.SetInt(SFX_KEY, playSound ? 1 : 0);
        PlayerPrefs.SetInt(MUSIC_KEY, playMusic ? 1 : 0);
    }
}
