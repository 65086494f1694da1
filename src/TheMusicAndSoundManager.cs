/*
 * Plays the game's audio. One object loops the soundtrack and another plays effects once, each
 * through the AudioSource on its own object. Awake stores each object in the static field that
 * matches its tag, and callers reach it through s_TheMusicManager or s_TheSoundManager. Each Sound
 * method passes one clip to Play.
 */
using UnityEngine;

/// <summary>
/// On the music prefab (tag "isMusic") and the sound prefab (tag "isSound"); each plays through
/// its own AudioSource, which Menu mutes. Both are kept across scene loads.
/// </summary>
public class TheMusicAndSoundManager : MonoBehaviour
{
    public static TheMusicAndSoundManager s_TheMusicManager;
    public static TheMusicAndSoundManager s_TheSoundManager;

    public AudioClip m_clipSoundtrack;
    public AudioClip m_clipDoorOpen;
    public AudioClip m_clipDoorClose;
    public AudioClip m_clipButtonClick;
    public AudioClip m_clipButtonBack;
    public AudioClip m_clipCantOpen;
    public AudioClip m_clipBallTouchsBall;
    public AudioClip m_clipFreeze;
    public AudioClip m_clipGoBack;
    public AudioClip m_clipSlowDown;
    public AudioClip m_clipGetRevive;
    public AudioClip m_clipLoser;
    public AudioClip m_clipWinner;
    public AudioClip m_clipTinTin;
    public AudioClip m_clipExploition;

    void Awake()
    {
        // An object tagged neither way is still kept across loads but is stored in neither field.
        // A second object with the same tag replaces the first in its field.
        if (tag == "isMusic")
            s_TheMusicManager = this;
        else if (tag == "isSound")
            s_TheSoundManager = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlaySoundtrack()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        // A repeated call while the track is playing returns here, so the track does not start
        // over.
        if (audioSource.isPlaying)
            return;
        audioSource.clip = m_clipSoundtrack;
        audioSource.loop = true;
        audioSource.Play();
    }

    void Play(AudioClip pClip)
    {
        // PlayOneShot lets clips overlap on the one source and leaves the source's clip and loop
        // setting unchanged.
        GetComponent<AudioSource>().PlayOneShot(pClip);
    }

    public void SoundDoorOpen() { Play(m_clipDoorOpen); }
    public void SoundDoorClose() { Play(m_clipDoorClose); }
    public void SoundButtonClick() { Play(m_clipButtonClick); }
    public void SoundButtonBack() { Play(m_clipButtonBack); }
    public void SoundCantOpen() { Play(m_clipCantOpen); }
    public void SoundBallTouchsBall() { Play(m_clipBallTouchsBall); }
    public void SoundFreeze() { Play(m_clipFreeze); }
    public void SoundGoBack() { Play(m_clipGoBack); }
    public void SoundSlowDown() { Play(m_clipSlowDown); }
    public void SoundGetRevive() { Play(m_clipGetRevive); }
    public void SoundLoser() { Play(m_clipLoser); }
    public void SoundWinner() { Play(m_clipWinner); }
    public void SoundTinTin() { Play(m_clipTinTin); }
    public void SoundExploition() { Play(m_clipExploition); }
}
