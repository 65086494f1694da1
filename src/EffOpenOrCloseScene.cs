/*
 * Plays door open and close transitions, each with its sound. Start publishes the static Instance
 * and keeps it across scenes, and IE_OpenDoor lets a coroutine open the door after a delay.
 */
using UnityEngine;
using System.Collections;

public class EffOpenOrCloseScene : MonoBehaviour {
    public static EffOpenOrCloseScene Instance;
    Animator m_aniControl;
    private bool _play = true;

    void Start()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // Instance is set here in Start, so the door methods need Start to have run first.
        m_aniControl = GetComponent<Animator>();
    }

	public void F_OpenDoor()
	{
		TheMusicAndSoundManager.s_TheSoundManager.SoundDoorOpen ();
        m_aniControl.Play("Ani_Door_Open");
	}

	public void F_CloseDoor()
	{
		TheMusicAndSoundManager.s_TheSoundManager.SoundDoorClose ();
        m_aniControl.Play("Ani_Door_Close");
	}

    public IEnumerator IE_OpenDoor(float ptime)
    {
        yield return new WaitForSeconds(ptime);
		F_OpenDoor();
    }

    public void ResetPosition()
    {
        gameObject.transform.position = Vector3.zero + new Vector3(0f, 0f, -7f);
    }
}
