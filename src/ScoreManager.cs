/*
 * Keeps the running score on the Text of its own object and fills the Clicking text with one of
 * three prompts. ReplaceScore compares the score with the PlayerPrefs key "score". Only when the
 * score is higher does it store it there and in the save file, together with the PlayerPrefs
 * "sound" value, and then zero the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    private static ScoreManager instance;
    public static ScoreManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new ScoreManager();
            }
            return instance;
        }
    }

    public Text text;
    public Text Clicking;
    public Text ShowHightscore;
    public int score;
    private bool isAdd;

    private const string tip_1 = "呜呜呜，游戏结束啦！";
    private const string tip_2 = "长按屏幕，继续游戏";
    private const string tip_3 = "长按屏幕，重新游戏";
    void Awake()
    {
        instance = this;
        text = transform.GetComponent<Text>();
    }

    /// <summary>
    /// 游戏加分
    /// </summary>
    public void AddScore()
    {
        score++;
        text.text = score.ToString();
    }

    public void ReSetScore()
    {
        score = 0;
        text.text = score.ToString();
    }

    /// <summary>
    /// 存储数据 
    /// </summary>
    public void ReplaceScore()
    {
        // GetInt returns 0 when the key is missing, so the first positive score is saved. For
        // example, with 10 stored, a score of 12 saves and zeroes, while a score of 10 does
        // nothing.
        if (score > PlayerPrefs.GetInt("score"))
        {       
            PlayerPrefs.SetInt("score", score);     
            DataBase database = new DataBase();
            database.HighScore = score;
            database.Sound = PlayerPrefs.GetInt("sound");

            //将数据保存到文件里
            DataHandler.ClearFile();
            DataHandler.SerializerToFile<DataBase>(database);

            //清除数据
            score = 0;
        }
    }

    public void Tips(int i)
    {
        // Values other than 1 to 3 leave the text unchanged.
        switch(i)
        {
            case 1:
                Clicking.text = tip_1;
                break;
            case 2:
                Clicking.text = tip_2;
                break;
            case 3:
                Clicking.text = tip_3;
                break;
        }
    }
}
