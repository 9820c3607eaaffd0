/*
 * Drives the start screen. It restores the saved high score and sound setting from a data file
 * into PlayerPrefs, wires up the sound toggle and the high-score buttons, pulses a prompt text,
 * and starts a run once the mouse button has been held for one second. Sound state is stored as 1
 * for on and 2 for off, and every change rewrites the data file through ReplaceSound. Hiding the
 * panel resets the player and the spawner, and ReSetData re-arms hold-to-start for the next round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartManager : MonoBehaviour {

    private static StartManager instance;
    public static StartManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StartManager();
            }
            return StartManager.instance;
        }
    }
    public GameObject BackGroundManager;//音乐图片

    private Image BackgroundSound;
    private Button BackgroundBtn;
    private AudioSource Background;
    private CanvasGroup BackGroundCanvas;

    private Coroutine ClickingCoroutine;//计数协程

    public CanvasGroup HightScorePanel;//高分榜面板

    public Button OpenhightscoreBtn;//打开高分榜按钮
    public Button ClosehightscoreBtn;//关闭高分榜按钮

    public Text fen;//分数记录

    public Text TwinkleText;//闪烁字体
    public Sprite opensound;//打开音乐图片
    public Sprite closesound;//暂停音乐图片


    public Button Start_LoadScene;//加载场景按钮
    private Color crosscolor = new Color(1, 1, 1, 1);
    private float speed = 2;
    private float direct = -1;

    private bool isClicking = true;//第一次点击，结束计数
    private bool isOn = true;
    private bool isOpenScorePanel = false;//打开或关闭高分榜
    /// <summary>
    /// Looks up the toggle's Image and Button and this object's CanvasGroup, which later methods
    /// use without null checks.
    /// </summary>
    void Awake()
    {
        instance = this;
        BackgroundSound = BackGroundManager.GetComponent<Image>();
        BackgroundBtn = BackGroundManager.GetComponent<Button>();
        BackGroundCanvas = transform.GetComponent<CanvasGroup>();
        //给暂停图片添加事件
        BackgroundBtn.onClick.AddListener(delegate 
        {
            ChangeSound();
        });
        OpenhightscoreBtn.onClick.AddListener(delegate 
        {
            ShowScorePanel();
        });
        ClosehightscoreBtn.onClick.AddListener(delegate 
        {
             CloseScorePanel();
        });

    }


	void Start () {
        // Makes sure the directory exists before the saved DataBase is read. Its HighScore and
        // Sound are copied into the PlayerPrefs keys "score" and "sound", which the rest of this
        // class reads.
        DataHandler.CreatDirectory();
        //从本地读取数据，赋值          
        DataBase db = DataHandler.DeSerializerFromFile<DataBase>(DataHandler.filepath);
        PlayerPrefs.SetInt("score", db.HighScore);
        PlayerPrefs.SetInt("sound",db.Sound );
        // This also rewrites the file, turning any Sound value other than 2 into 1.
        ReadSoundCache(db);
       if (PlayerPrefs.GetInt("sound") == 2)
       {
            Debug.Log("保存的数据为关闭！  " + db.Sound);
        }
        else
        {
            Debug.Log("保存的数据为打开！  " + db.Sound);
        }
    }

    //用二进制文件保存数据
    public void ReplaceSound(int index)
    {
        // Only 1 and 2 are handled; any other value changes nothing. The file is cleared and then
        // written again with the new sound code and the high score from PlayerPrefs.
        if (index==2)
        {
            PlayerPrefs.SetInt("sound", index);
            DataBase db = new DataBase();
            db.Sound = index;
            db.HighScore = PlayerPrefs.GetInt("score");
            DataHandler.ClearFile();
            DataHandler.SerializerToFile<DataBase>(db);
        }
        if (index == 1)
        {
            PlayerPrefs.SetInt("sound", index);
            DataBase db = new DataBase();
            db.Sound = index;
            db.HighScore = PlayerPrefs.GetInt("score");
            DataHandler.ClearFile();
            DataHandler.SerializerToFile<DataBase>(db);
        }
    }


    //从本地读取缓存，初始化音乐状态
    private void ReadSoundCache(DataBase data) {
        if (data.Sound == 2)
        {
            // Code 2 means muted: the toggle shows the closed icon and the background music is
            // paused.
            SoundManager.Instance.isOpen = true;
            BackgroundSound.sprite = closesound;
            SoundManager.Instance.isOpen = false;
            SoundManager.Instance.Background.Pause();
            ReplaceSound(2);
            Debug.Log("暂停声音！！！！！！！！！！！！");
        }
        else {
            ReplaceSound(1);
            BackgroundSound.sprite = opensound;
            SoundManager.Instance.isOpen = true;
            SoundManager.Instance.Background.Play();
            Debug.Log("打开声音！！！！！！！！！！！！");
        }
    }


    void FixedUpdate()
    {
        TwinkleTextEffect();
        // Holding the button while the score panel is closed starts one CountTime coroutine. Later
        // steps return early while it exists, so it never runs twice.
        if (isClicking && Input.GetMouseButton(0)&&!isOpenScorePanel)
        {
            if (ClickingCoroutine != null)
            {
                return;
            }

            ClickingCoroutine = StartCoroutine(CountTime(1));

        }
        else
        {
            // Letting go early, or isClicking being cleared, stops the countdown and restores
            // isOn, so the next hold counts a full second again.
            if (ClickingCoroutine != null)
            {
                StopCoroutine(ClickingCoroutine);
                ClickingCoroutine = null;
                isOn = true;
            }
        }

    }
    //切换声音开关
    public void ChangeSound()
    {
        Debug.Log(SoundManager.Instance.isOpen);

        // Toggles on the shared isOpen flag, saving code 1 when turning sound on and code 2 when
        // turning it off.
        if (!SoundManager.Instance.isOpen)
        {
            ReplaceSound(1);
            BackgroundSound.sprite = opensound;
            SoundManager.Instance.isOpen = true;
            SoundManager.Instance.Background.Play();
        }
        else
        {     
            ReplaceSound(2);
           BackgroundSound.sprite = closesound;

            SoundManager.Instance.isOpen = false;
            SoundManager.Instance.Background.Pause();
            Debug.Log("暂停声音");
            }


    }

    //字体闪烁效果
    void TwinkleTextEffect()
    {
        // Alpha moves by sin(deltaTime × speed) each fixed step and turns around at 0.07 and 1.
        // With a 0.02 s step that is about 0.04 per step, so fading from 1 to 0.07 takes about 23
        // steps, or roughly half a second.
        crosscolor.a += Mathf.Sin(Time.deltaTime * speed) * direct;
        if (crosscolor.a <= 0.07f)
        {
            direct = 1;
        }
        if (crosscolor.a >= 1f)
        {
            direct = -1;
        }
        TwinkleText.color = crosscolor;
    }

    //重置数据
    public void ReSetData()
    {
        // Re-arms hold-to-start so the start screen responds again after a round.
        isClicking = true;
        isOn = true;
    }

    //计数开始和隐藏UI面板
    IEnumerator CountTime(float time)
    {
        // time starts at 1, so the loop waits one second, reaches 0 and ends, unless FixedUpdate
        // stops the coroutine first.
        while (isOn)
        {

            yield return new WaitForSeconds(1);
            time--;
            if (time == 0)
            {
                isOn = false;
            }
        }
        // Clearing isClicking keeps further holds from restarting the countdown until ReSetData
        // runs.
        isClicking = false;
        if (SoundManager.Instance.isOpen)//先检查声音是否开启
        {
            SoundManager.Instance.Clicking.Play();
        }
        HideStartPanel();
        yield return null;
    }

    //隐藏Start界面
    public void HideStartPanel()
    {
        // Hiding through alpha and blocksRaycasts leaves the object active, so this script keeps
        // running.
        BackGroundCanvas.alpha = 0;
        BackGroundCanvas.blocksRaycasts = false;
        //第一次点击呈现游戏启动状态
        PlayerControllerMove.Instance.ReSetData();
        SpwanObstacle.Instance.isStopGame = false;
        //障碍物时间刷新
        SpwanObstacle.Instance.ReSetTime();
        SpwanObstacle.Instance.ReSetTime();
        ScoreManager.Instance.Clicking.gameObject.SetActive(false);
    }

    //显示start界面
    public void ShowStartPanel()
    {
        BackGroundCanvas.alpha = 1;
        BackGroundCanvas.blocksRaycasts = true;
    }

    //显示高分榜
    public void ShowScorePanel()
    {
        // Shows the high score from PlayerPrefs; while the panel is open, isOpenScorePanel blocks
        // hold-to-start.
        fen.text = PlayerPrefs.GetInt("score").ToString();
        isOpenScorePanel = true;
        HightScorePanel.alpha = 1;
        HightScorePanel.blocksRaycasts = true;
    }

    //关闭高分榜
    public void CloseScorePanel()
    {
        // Clearing the flag lets a held mouse button start a run again.
        isOpenScorePanel = false;
        HightScorePanel.alpha = 0;
        HightScorePanel.blocksRaycasts = false;
    }
}
