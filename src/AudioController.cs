/*
 * Routes game sounds to dedicated AudioSources. UI clips play on UI, stingers and hit or miss
 * sounds on Misc, and attack and call clips looked up in SoundDatabase play on Player or Enemy.
 * Music has two states: BattleMusicState fades both guitar layers up and the player ambient down,
 * and RitualMusicState does the reverse. Start sets the music sources to defaultMusicVolume and
 * silences the ambient; Chanting is set only there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a body part id with a display name and a normal and demonic clip.
/// </summary>
[System.Serializable]
public class AttackSound
{
    public string Name = "Unnamed Sound";
    public BodyPartID id;
    public AudioClip Clip;
    public AudioClip ClipDemonic;
}

public class AudioController : MonoBehaviour
{
    public AudioSource Chanting;
    public AudioSource LowGuitar;
    public AudioSource HighGuitar;
    public AudioSource PlayerAmbient;
    public AudioSource Player;
    public AudioSource Enemy;
    public AudioSource UI;
    public AudioSource Misc;

    public AudioClip UIHover;
    public AudioClip UIClick;
    public AudioClip UIDeny;
    public AudioClip UIConfirm;
    public AudioClip Hit;
    public AudioClip Miss;
    public AudioClip LoseStinger;
    public AudioClip WinStinger;

    /// <summary>
    /// Target level for every fade-in and the starting level of the music sources.
    /// </summary>
    public float defaultMusicVolume = 0.4f;

    // Use this for initialization
    void Start ()
    {
        Chanting.volume = defaultMusicVolume;
        HighGuitar.volume = defaultMusicVolume;
        LowGuitar.volume = defaultMusicVolume;
        PlayerAmbient.volume = 0f;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Fades are separate coroutines per source; a state ends the fades still running first, so
    /// two never adjust the same volume at once.
    /// </summary>
    public void RitualMusicState()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOut(LowGuitar));
        StartCoroutine(FadeOut(HighGuitar));
        StartCoroutine(FadeIn(PlayerAmbient));
    }

    public void BattleMusicState()
    {
        StopAllCoroutines();
        StartCoroutine(FadeIn(LowGuitar));
        StartCoroutine(FadeIn(HighGuitar));
        StartCoroutine(FadeOut(PlayerAmbient));
    }

    public void PlayWinStinger()
    {
        Misc.PlayOneShot(WinStinger);
    }

    public void PlayLostStinger()
    {
        Misc.PlayOneShot(LoseStinger);
    }

    /// <summary>
    /// The death cry reuses the current enemy's call clip.
    /// </summary>
    public void PlayEnemyDeathCry()
    {
        PlayEnemyCall();
    }

    public void PlayUIHover()
    {
        UI.PlayOneShot(UIHover);
    }

    public void PlayUIClick()
    {
        UI.PlayOneShot(UIClick);
    }

    public void PlayUIDeny()
    {
        UI.PlayOneShot(UIDeny);
    }

    public void PlayUIConfirm()
    {
        UI.PlayOneShot(UIConfirm);
    }

    public void PlayEnemyCall()
    {
        // Reads the entity EnemyController currently holds, so an enemy must already be set.
        Enemy.PlayOneShot(SoundDatabase.instance.GetDefinition(EnemyController.instance.entity.id).Clip);
    }

    public void PlayEnemyCall(EntityID id)
    {
        Enemy.PlayOneShot(SoundDatabase.instance.GetDefinition(id).Clip);
    }

    public void PlayEnemyAttack(BodyPartID id)
    {
        Enemy.PlayOneShot(SoundDatabase.instance.GetDefinition(id).Clip);
    }
    public void PlayPlayerAttack(BodyPartID id)
    {
        Player.PlayOneShot(SoundDatabase.instance.GetDefinition(id).Clip);
    }

    public void PlayHitSound()
    {
        Misc.PlayOneShot(Hit);
    }

    public void PlayMissSound()
    {
        Misc.PlayOneShot(Miss);
    }


    IEnumerator FadeIn(AudioSource source)
    {
        // Each frame closes 1% of the gap to the target. From 0 toward 0.4 the first step reaches
        // 0.004; once the volume is within 0.05 of the target the loop stops and the volume snaps
        // to it.
        while (source.volume < defaultMusicVolume-0.05f)
        {
            source.volume = Mathf.Lerp(source.volume, defaultMusicVolume, 0.01f);
            // Yielding waits one frame, so fade speed depends on frame rate.
            yield return 0;
        }

        source.volume = defaultMusicVolume;
    }

    IEnumerator FadeOut(AudioSource source)
    {
        // Each frame removes 10% of the volume, for example 0.4, 0.36, 0.324 and so on. Below 0.1
        // it snaps to 0, and a source already at or under 0.1 is muted at once.
        while (source.volume > 0.1f)
        {
            source.volume = Mathf.Lerp(source.volume, 0f, 0.1f);
            yield return 0;
        }

        source.volume = 0;
    }

}
