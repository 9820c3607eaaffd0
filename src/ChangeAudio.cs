/*
 * Flips the Image on its own GameObject between the opensound and closesound sprites each time the
 * Button there is clicked; only the sprite changes, not any audio.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeAudio : MonoBehaviour
{
    private Image BackgroundSound;
    private Button BackgroundBtn;
    public Sprite opensound;
    public Sprite closesound;
    private bool isopen;

    void Start()
    {
        BackgroundBtn = transform.GetComponent<Button>();
        BackgroundSound = transform.GetComponent<Image>();
        BackgroundBtn.onClick.AddListener(() =>
            {
                ChangeSound();
            });
    }

    /// <summary>
    /// 开关声音按钮切换事件
    /// </summary>
    public void ChangeSound()
    {
        // isopen starts false, so the first click shows opensound.
        if(!isopen)
        {
            BackgroundSound.sprite = opensound;
            isopen = true;
        }
        else
        {
            BackgroundSound.sprite = closesound;
            isopen = false;
        }
    }
}
