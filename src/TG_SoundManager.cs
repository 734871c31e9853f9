/*
 * Holds a scene-wide single instance that plays game sounds and music through a fixed set of
 * AudioSources, one per sound category. Most play methods either assign a fixed clip or pick a
 * random clip from a list, then restart the target source, so sounds sharing a source cut each
 * other off. Music start-up runs in two steps: it jumps to a full mixer snapshot, then blends into
 * a music-specific snapshot once a short tween finishes. Muting works by setting every source's
 * volume to zero and stores the earlier volumes so that EnableAll can restore them.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;
using DG.Tweening;


public class TG_SoundManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; other code reaches the manager through this field, and the last instance to
    /// wake replaces any earlier one.
    /// </summary>
    public static TG_SoundManager instance;

    public List<AudioClip> breakGlassSounds;
    public List<AudioClip> punchSounds;
    public List<AudioClip> dieSounds;
    public List<AudioClip> hitObstacleSounds;
    public List<AudioClip> jumpSounds;
    public List<AudioClip> jumpDoubleSounds;

    public AudioClip scoreCalcSound;
    public AudioClip textSound;
    public AudioClip clickSound;
    public List<AudioClip> coinSounds;
    public AudioClip motorSound;
    public AudioClip powerUpSound;
    public List<AudioClip> landingSounds;
    public List<AudioClip> musics;
    public List<AudioClip> menuMusics;

    public AudioClip laserSound;
    public AudioClip missileSound;

    public AudioClip droneShootSound;
    public AudioClip horseBoingSound;
    public AudioClip ufoUpSound;
    public AudioClip ufoFlySound;
    public AudioClip ufoFlyDown;
    public AudioClip flyUpSound;
    public AudioClip flyBlastSound;
    public AudioClip flyAwaySound;
    public AudioClip luckySpinSound;

    public AudioClip getLetterSound;
    public AudioClip letterCompletedSound;

    /// <summary>
    /// Several play methods share each source, so starting one clip stops whatever that source was
    /// playing.
    /// </summary>
    public AudioSource sfxUISound;
    public AudioSource sfxMotorSound;
    public AudioSource sfxEnemySound;
    public AudioSource sfxDieSound;
    public AudioSource sfxCoinSound;
    public AudioSource sfxHitObstacle;
    public AudioSource sfxPunchSound;
    public AudioSource sfxJumpSound;
    public AudioSource sfxBreakGlassSound;
    public AudioSource sfxLetterSound;
    /// <summary>
    /// Some methods leave this source looping, so every non-looping method that uses it first
    /// clears the loop flag.
    /// </summary>
    public AudioSource sfxMultifunction;

    public AudioSource musicSource;
    public AudioSource menuMusicSource;

    public AudioMixer audioMixer;
    public AudioMixerSnapshot musicSnapShot;
    public AudioMixerSnapshot menuMusicSnapShot;
    public AudioMixerSnapshot fullSnapShot;

    /// <summary>
    /// Set false by MuteAll and true by EnableAll; it mirrors the last of those two calls, not the
    /// actual source volumes.
    /// </summary>
    public bool isSoundOn = true;

    /// <summary>
    /// A value of -1 marks "not yet captured"; MuteAll fills this field and the twelve below it on
    /// its first call only.
    /// </summary>
    private float sfxUISourceVolume = -1.0f;
    private float sfxMotorSourceVolume = -1.0f;
    private float sfxEnemySourceVolume = -1.0f;
    private float sfxDieSourceVolume = -1.0f;
    private float sfxCoinSourceVolume = -1.0f;
    private float sfxHitSourceVolume = -1.0f;
    private float sfxPunchSourceVolume = -1.0f;
    private float sfxJumpSourceVolume = -1.0f;
    private float sfxBreakGlassSourceVolume = -1.0f;
    private float sfxLetterSourceVolume = -1.0f;
    private float sfxMultifunctionSourceVolume = -1.0f;
    private float musicSourceVolume = -1.0f;
    private float menuMusicSourceVolume = -1.0f;

    void Awake()
    {
        // When an earlier manager exists, only its component is destroyed, not its GameObject.
        if (instance != null)
        {
            Destroy(instance);
        }

        instance = this;
    }

    public void playMusic()
    {
        playRandomSound(musics, musicSource);
        // The mix first snaps to the full snapshot in 0.1 s. It then settles into the music
        // snapshot over 8 s once the 0.3 s scale tween completes.
        fullSnapShot.TransitionTo(0.1f);
        // The tween scales this object to 1 and only its OnComplete callback matters here; if the
        // object is already at scale 1, it acts as a 0.3 s timer.
        transform.DOScale(1f, 0.3f).OnComplete(() => TransitionToMusicSnapShot());
    }

    void TransitionToMusicSnapShot()
    {
        musicSnapShot.TransitionTo(8f);
    }

    public void playMenuMusic()
    {
        playRandomSound(menuMusics, menuMusicSource);
        fullSnapShot.TransitionTo(0.1f);
        transform.DOScale(1f, 0.3f).OnComplete(() => TransitionToMenuMusicSnapShot());
    }

    void TransitionToMenuMusicSnapShot()
    {
        menuMusicSnapShot.TransitionTo(8f);
    }

    public void playSound(AudioClip audio, AudioSource source)
    {
        // Replacing the clip and calling Play restarts the source from the beginning, even if the
        // same clip was already playing.
        source.clip = audio;
        source.Play();    
    }

    public void MuteAll()
    {
        // The negative sentinel lets only the first mute record volumes. For example, if music was
        // at 0.8 on the first mute and later changes to 0.5, a second mute keeps 0.8, and
        // EnableAll restores 0.8.
        if (sfxUISourceVolume < 0.0f)
        {
            sfxUISourceVolume = sfxUISound.volume;
            sfxMotorSourceVolume = sfxMotorSound.volume;
            sfxEnemySourceVolume = sfxEnemySound.volume;
            sfxDieSourceVolume = sfxDieSound.volume;
            sfxCoinSourceVolume = sfxCoinSound.volume;
            sfxHitSourceVolume = sfxHitObstacle.volume;
            sfxPunchSourceVolume = sfxPunchSound.volume;
            sfxJumpSourceVolume = sfxJumpSound.volume;
            sfxBreakGlassSourceVolume = sfxBreakGlassSound.volume;
            sfxLetterSourceVolume = sfxLetterSound.volume;
            sfxMultifunctionSourceVolume = sfxMultifunction.volume;
            musicSourceVolume = musicSource.volume;
            menuMusicSourceVolume = menuMusicSource.volume;
        }

        sfxUISound.volume = 0.0f;
        sfxMotorSound.volume = 0.0f;
        sfxEnemySound.volume = 0.0f;
        sfxDieSound.volume = 0.0f;
        sfxCoinSound.volume = 0.0f;
        sfxHitObstacle.volume = 0.0f;
        sfxPunchSound.volume = 0.0f;
        sfxJumpSound.volume = 0.0f;
        sfxBreakGlassSound.volume = 0.0f;
        sfxLetterSound.volume = 0.0f;
        sfxMultifunction.volume = 0.0f;
        musicSource.volume = 0.0f;
        menuMusicSource.volume = 0.0f;
        isSoundOn = false;

        TG_AudioDebugger.instance.DebugAudioStatus();
    }

    public void EnableAll()
    {
        // Restores whatever MuteAll recorded; the recorded values stay the same after this call.
        sfxUISound.volume = sfxUISourceVolume;
        sfxMotorSound.volume = sfxMotorSourceVolume;
        sfxEnemySound.volume = sfxEnemySourceVolume;
        sfxDieSound.volume = sfxDieSourceVolume;
        sfxCoinSound.volume = sfxCoinSourceVolume;
        sfxHitObstacle.volume = sfxHitSourceVolume;
        sfxPunchSound.volume = sfxPunchSourceVolume;
        sfxJumpSound.volume = sfxJumpSourceVolume;
        sfxBreakGlassSound.volume = sfxBreakGlassSourceVolume;
        sfxLetterSound.volume = sfxLetterSourceVolume;
        sfxMultifunction.volume = sfxMultifunctionSourceVolume;
        musicSource.volume = musicSourceVolume;
        menuMusicSource.volume = menuMusicSourceVolume;
        Debug.Log(sfxUISound.volume);
        Debug.Log(musicSource.volume);
        isSoundOn = true;

        TG_AudioDebugger.instance.DebugAudioStatus();
    }

    public void playRandomSound(List<AudioClip> list, AudioSource source)
    {
        // The int overload of Random.Range excludes the upper bound, so for Count 3 the index is
        // 0, 1 or 2. An empty list gives 0, and indexing then throws.
        int randomNumber = Random.Range(0, list.Count);
        AudioClip clip = list[randomNumber];

        source.clip = clip;
        source.Play();
    }

    public void playMissileSound()
    {
        playSound(missileSound, sfxEnemySound);
    }

    public void playLaserSound()
    {
        playSound(laserSound, sfxEnemySound);
    }
    
    public void playMotorSound()
    {
        playSound(motorSound, sfxMotorSound);
        // The loop flag is set after Play and applies to the clip already playing, so the motor
        // repeats until stopMotorSound is called.
        sfxMotorSound.loop = true;
    }

    public void stopMotorSound()
    {
        sfxMotorSound.Stop();
    }

    public void playPowerUpSound()
    {
        playSound(powerUpSound, sfxUISound);
    }

    public void playCoinSound()
    {
        playRandomSound(coinSounds, sfxCoinSound);
    }

    public void playBreakGlassSound()
    {
        playRandomSound(breakGlassSounds, sfxBreakGlassSound);
    }

    public void playPunchSound()
    {
        playRandomSound(punchSounds, sfxPunchSound);
    }

    public void playDieSound()
    {
        playRandomSound(dieSounds, sfxDieSound);
    }

    public void playHitObstacleSound()
    {
        playRandomSound(hitObstacleSounds, sfxHitObstacle);
    }

    public void playLandingSound()
    {
        // Landing, jump and double-jump sounds all share one source, so a jump sound cuts off a
        // landing sound that is still playing, and the reverse.
        playRandomSound(landingSounds, sfxJumpSound);
    }

    public void playJumpSound()
    {
        playRandomSound(jumpSounds, sfxJumpSound);
    }

    public void playJumpDoubleSound()
    {
        playRandomSound(jumpDoubleSounds, sfxJumpSound);
    }

    public void playClickSound()
    {
        playSound(clickSound, sfxUISound);
    }

    public void playScoreCalcSound()
    {
        playSound(scoreCalcSound, sfxUISound);
    }

    public void playTextSound()
    {
        playSound(textSound, sfxUISound);
    }

    public void playDroneShootSound()
    {
        sfxMultifunction.loop = false;
        playSound(droneShootSound, sfxMultifunction);
    }

    public void playHorseBoingSound()
    {
        sfxMultifunction.loop = false;
        playSound(horseBoingSound, sfxMultifunction);
    }

    public void playUFOUpSound()
    {
        sfxMultifunction.loop = false;
        playSound(ufoUpSound, sfxMultifunction);
    }

    public void playUFOFlySound()
    {
        // Looping stays on after this call, so the UFO loop keeps playing until another method on
        // this source clears the flag or stopMultiFunctionSound runs.
        sfxMultifunction.loop = true;
        playSound(ufoFlySound, sfxMultifunction);
    }

    public void playUFODownSound()
    {
        // Plays on the glass-break source, so it interrupts any glass sound that is playing.
        playSound(ufoFlyDown, sfxBreakGlassSound);

    }

    public void playFlyUpSound()
    {
        sfxMultifunction.loop = false;
        playSound(flyUpSound, sfxMultifunction);
    }

    public void playFlyBlastSound()
    {
        sfxMultifunction.loop = false;
        playSound(flyBlastSound, sfxMultifunction);
    }

    public void playFlyAwaySound()
    {
        // Shares the motor source and leaves its loop flag as it is, so the clip repeats if
        // playMotorSound set looping earlier.
        playSound(flyAwaySound, sfxMotorSound);
    }

    public void playLuckySpinSound()
    {
        // Like the UFO fly sound, this keeps looping until stopMultiFunctionSound is called or
        // another method on this source clears the loop.
        sfxMultifunction.loop = true;
        playSound(luckySpinSound, sfxMultifunction);
    }

    public void playGetLetterSound()
    {
        sfxMultifunction.loop = false;
        playSound(getLetterSound, sfxLetterSound);
    }

    public void playCompletedLetterSound()
    {
        sfxMultifunction.loop = false;
        playSound(letterCompletedSound, sfxUISound);
    }

    public void stopMultiFunctionSound()
    {
        // The loop flag is cleared along with the stop, so the next clip played on this source
        // does not inherit looping.
        sfxMultifunction.loop = false;
        sfxMultifunction.Stop();
    }
}
