/*
 * Drives the player and the pause, death and resume cycle. isStart true means play is halted; it
 * starts true, and the background scroller and the numbered obstacle movers act only while it is
 * false. While running, the player follows the pointer. Releasing the mouse outside UI pauses the
 * game (StopGame(1)), and touching an Obstacle-tagged collider ends the run (StopGame(2)).
 * Resuming needs the pointer held for two whole seconds while isClicking is set; CountTime then
 * calls ContinueGogo, which restarts play and, after a death, saves the score and resets the
 * spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControllerMove : MonoBehaviour
{
    private static PlayerControllerMove instance;
    public static PlayerControllerMove Instance
    {
        get 
        {
            if(instance == null)
            {
                instance = new PlayerControllerMove();
            }
            return instance; 
        }
    }

    /// <summary>
    /// 主角色
    /// </summary>
    public Transform Player;

    /// <summary>
    /// 背后的光照
    /// </summary>
    public Transform BackLight;

    /// <summary>
    /// 停顿面板
    /// </summary>
    public CanvasGroup StopPanel;

    /// <summary>
    /// 继续游戏按钮
    /// </summary>
    public Button Continue;

    /// <summary>
    /// 回到主面板
    /// </summary>
    public Button BackToStart;

    /// <summary>
    /// 是否开始游戏
    /// </summary>
    public bool isStart = true;
    
    /// <summary>
    /// 鼠标点击的坐标
    /// </summary>
    private Vector3 mouseposition;

    private Material PlayerMaterial;
    private Material PlayerMaterial_Twinkle;
    private MeshRenderer PlayerMeshRender;

    /// <summary>
    /// 无敌模式,继续游戏时使用
    /// </summary>
    private bool isWudi;

    private float speed = 7;
    private float direct = -1;

    /// <summary>
    /// 停顿类型,区分是否碰撞障碍物
    /// </summary>
    private int StopType;

    /// <summary>
    /// 玩家透明度数值
    /// </summary>
    private Color Alpha = new Color(1,1,1,1);

    /// <summary>
    /// 计时是否开始
    /// </summary>
    private int time;
    /// <summary>
    /// Stays true while CountTime counts down. CountTime clears it when the count hits zero, and
    /// Update sets it back when it discards a finished or interrupted countdown.
    /// </summary>
    private bool isOn = true;

    /// <summary>
    /// 是否长按
    /// </summary>
    private bool isClicking;

    /// <summary>
    /// 计数协程
    /// </summary>
    private Coroutine ClickingCoroutine;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Continue.onClick.AddListener(() =>
        {
            ContinueGame();
        });
        BackToStart.onClick.AddListener(() =>
        {
            LoadStartPanel();
        });
        PlayerMeshRender = GetComponent<MeshRenderer>();
        PlayerMeshRender.material.color = new Color(1,1,1,1);
    }

    void Update()
    {
        if(Input.touchCount == 1 || Input.GetMouseButton(0))
        {
            if (!isStart)
            {
                mouseposition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // x and y come from the pointer; the player's z is fixed at 12.37, and the back
                // light keeps its own z.
                Player.position = new Vector3(mouseposition.x, mouseposition.y, 12.37f);
                BackLight.position = new Vector3(mouseposition.x, mouseposition.y, BackLight.position.z);
            }
        }
        // isStart guards this, so once play is halted, releasing the mouse no longer calls
        // StopGame. Instead, isClicking is set whenever the spawner reports isStopGame.
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonUp(0) && !isStart)
        {
            StopGame(1);
        }
        else if(SpwanObstacle.Instance.isStopGame)
        {              
            isClicking = true;
        }

        // Holding starts one CountTime(2), and letting go before it finishes stops it and restores
        // isOn, so the next hold counts from 2 again. After a countdown completes the handle is
        // still set, so the next frame without a hold runs the same cleanup.
        if(isClicking && Input.GetMouseButton(0))
        {
            if(ClickingCoroutine != null)
            {
                return;
            }          
            ClickingCoroutine = StartCoroutine(CountTime(2));
        }
        else
        {
            if(ClickingCoroutine != null)
            {
                StopCoroutine(ClickingCoroutine);
                ClickingCoroutine = null;
                isOn = true;
            }
        }
    }
    private void OnTriggerStay(Collider other)
    {
        // This is called every physics step while overlapping, but the first StopGame sets
        // isStart, so later calls do nothing.
        if(other.gameObject.tag.CompareTo("Obstacle") == 0 && !isWudi)
        {
            if (!isStart)
            {
                StopGame(2);
            }
            
        }
    }

    /// <summary>
    /// 停止游戏
    /// </summary>
    public void StopGame(int type)
    {
        StopType = type;
        StopPanel.alpha = 1;
        StopPanel.blocksRaycasts = true;
        isStart = true;
        if (time == 0)
        {
            isWudi = false;
        }           
        SpwanObstacle.Instance.StopGame();
        // This also ends any running CountTime, cancelling a pending resume.
        StopAllCoroutines();
        // Type 2 is a death: it plays the die sound if sound is on and shows tip 1. Any other type
        // shows tip 2.
        if (type == 2)
        {
            if (SoundManager.Instance.isOpen)
            {
                SoundManager.Instance.Die.Play();
            }

            ScoreManager.Instance.Tips(1);
            ScoreManager.Instance.Clicking.gameObject.SetActive(true);
        }
        else
        {
            ScoreManager.Instance.Tips(2);
        }
    }

    /// <summary>
    ///  继续游戏按钮
    /// </summary>
    public void ContinueGame()
    {
        // Only hides the panel and shows the hold prompt; play resumes later through CountTime and
        // ContinueGogo.
        StopPanel.alpha = 0;
        StopPanel.blocksRaycasts = false;
        if(SoundManager.Instance.isOpen)
        {
            SoundManager.Instance.Clicking.Play();
        }


        if (StopType ==2)
        {
            ScoreManager.Instance.Tips(3);
        }
        else
        {
            ScoreManager.Instance.Tips(2);
        }

        ScoreManager.Instance.Clicking.gameObject.SetActive(true);
    }

    private void ContinueGogo()
    {
        isStart = false;
        SpwanObstacle.Instance.ContinueGame();
        if (StopType == 2)
        {
            ScoreManager.Instance.ReplaceScore();
            SpwanObstacle.Instance.ReSetData();
        }
    }

    /// <summary>
    /// 计时无敌事件
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator CountTime(float time)
    {
        // The parameter hides the field time. Each wait is one second, so starting from 2 the loop
        // ends after two passes.
        while(isOn)
        {
            yield return new WaitForSeconds(1f);
            time--;
            if(time == 0)
            {
                isOn = false;
            }
        }
        isClicking = false;
        ScoreManager.Instance.Clicking.gameObject.SetActive(false);
        ContinueGogo();

        yield return null;
    }

    /// <summary>
    /// 回到主面板
    /// </summary>
    private void LoadStartPanel()
    {
        if(SoundManager.Instance.isOpen)
        {
            SoundManager.Instance.Clicking.Play();
        }
        HideStopPanel();
        // ReplaceScore saves a new high score; otherwise the score is left as is.
        ScoreManager.Instance.ReplaceScore();
        StartManager.Instance.ShowStartPanel();
        SpwanObstacle.Instance.ReSetData();
    }

    private void HideStopPanel()
    {
        StopPanel.alpha = 0;
        StopPanel.blocksRaycasts = false;
    }

    /// <summary>
    /// 玩家无敌状态
    /// </summary>
    private void TwinkleCar()
    {
        Alpha.a += Mathf.Sin(Time.deltaTime * speed) * direct;
        Alpha.a = Mathf.Clamp(Alpha.a, 0, 1);
        if (Alpha.a <= 0 || Alpha.a >= 1)
        {
            direct *= -1;
        }
        PlayerMeshRender.material.color = Alpha;
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public void ReSetData()
    {
        StopType = 0;
        isClicking = false;
        isOn = true;
        // Setting isStart false lets play run again.
        isStart = false;
    }
}
