/*
 * Keeps the background, click and death audio sources and the sound-on flag in a scene singleton
 * that Awake registers, so other scripts reach them through Instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    private static SoundManager instance;
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SoundManager();
            }
            return SoundManager.instance;
        }
    }


    public AudioSource Background;
    public AudioSource Clicking;
    public AudioSource Die;

    //开关声音
    public bool isOpen;
    void Awake () {
        instance = this;
        Debug.Log("声音开关：" + isOpen);
    }
	

}
