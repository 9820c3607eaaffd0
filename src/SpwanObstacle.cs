/*
 * Runs the obstacle spawner: Awake loads seventeen prefabs named 1 to 17 from Resources, Start
 * puts one inactive copy of each into a pool, and while play runs Update raises the speed,
 * shortens the spawn interval and now and then activates a random pooled obstacle. Active
 * obstacles are tracked in RecycleList and in RecycleObstaclelist, keyed by their ObstacleIndex.
 * RecycleObstacle moves one back into GameObjectList, so a pooled object sits either in the pool
 * list or in both active collections. StopGame, ContinueGame and ReSetData are the hooks that
 * other managers call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpwanObstacle : MonoBehaviour {

    private static SpwanObstacle instance;
    public static SpwanObstacle Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SpwanObstacle();
            }
            return SpwanObstacle.instance;
        }
    }

    //生成的障碍物
    public Dictionary<int, GameObject> RecycleObstaclelist = new Dictionary<int, GameObject>();

    //资源路径
    private const string path = "Prefabs/";
    //停止游戏
    public bool isStopGame;

    //运动速度
    public float MoveSpeed;

    //生成时间
    public float SpwanTime;

    //衡速系数
    public float Factor;

    //物体池
    public Transform ObjectPool;

    //物体
    public List<Object> ObjectList;

    //物体
    public List<GameObject> GameObjectList;

    //回收物体
    public List<GameObject> RecycleList;

    //加速控制
    public List<ObstacleDown> ControlSpeed;

    //物体个数
    private int ObstacleCount;

    //随机值
    private int Randomindex = 1;

    //池个数
    private int PoolCount = 11;

    //判断时间
    public float time;

    void Awake()
    {
        instance = this;
        //实例化障碍物体的预制体
        LoadObstacleObject();
    }

    /// <summary>
    /// Pool setup runs in Start so that LoadObstacleObject in Awake has already filled ObjectList.
    /// </summary>
    void Start () {

        // Each pooled copy starts at the MoveSpeed set in the Inspector. Factor below also comes
        // from the Inspector MoveSpeed and SpwanTime, not from the values that ReSetTime sets.
        FillObjectPool();

        //初期速度
        Factor = MoveSpeed * SpwanTime;
    }

    void Update()
    {
        //不开始游戏就暂停
        if (!isStopGame && !PlayerControllerMove.Instance.isStart)
        {
            // Speed grows by 0.15 per second of play, so after 20 seconds it is 3 higher. The
            // whole block is skipped while isStopGame is set or while PlayerControllerMove reports
            // isStart.
            MoveSpeed += Time.deltaTime * 0.15f;
            //增加难度
            AddDifficult();
            //计算判断生成时间
            RunTime();
        }

    }

    void RunTime()
    {
        // time counts down in seconds. Once it drops below zero, one obstacle is spawned and the
        // countdown restarts from the current SpwanTime, which has already been shortened.
        time -= Time.deltaTime;
        if (time < 0)
        {
            SpwanObstacles();
            time = SpwanTime;
        }
    }


    //增加难度
    void AddDifficult()
    {
        //调整加速
        foreach (var item in ControlSpeed)
        {
            // Sends the current speed to every pooled obstacle, active or not, so a newly
            // activated one starts at the current pace.
            item.MoveSpeed = MoveSpeed;
        }
        //改变背景滚动速度
        BGMove.Instance.Speed = MoveSpeed;

        // This keeps speed times interval constant. With MoveSpeed 10 and SpwanTime 1.3 at Start,
        // Factor is 13, so at speed 13 an obstacle spawns every 1 second.
        SpwanTime = Factor / MoveSpeed;

    }

    //实例化障碍物体的预制体
    void LoadObstacleObject()
    {
        // Loads Prefabs/1 through Prefabs/17 in order, so ObjectList[i - 1] holds prefab i.
        for (int i = 1; i < 18; i++)
        {
            Object obj = Resources.Load(path + i);
            ObjectList.Add(obj);
        }
        ObstacleCount = ObjectList.Count;
        
    }

    #region 回收和重新利用 玩法------------------------
    //回收
    public void RecycleObstacle(int index)
    {
        //玩法不同的进行处理---------------
        switch (index)
        {
            // Index 1 and indices 12 to 15 reset their Obstacle1 children, and index 11 restores
            // the positions of its Obstacle11 children. Any other index gets only the common reset
            // below.
            case 1:
                RecycleObstacle1(index);
        
                break;
            case 11:
                Obstacle11[] ObstacleList = RecycleObstaclelist[index].GetComponentsInChildren<Obstacle11>();
                foreach (var item in ObstacleList)
                {
                    item.RecoverPosition();
                }
                break;
            case 12:
            case 13:
            case 14:
            case 15:
                RecycleObstacle1(index);
                break;
           default:
                break;
        }
        //-----------------------
        //集合中去除被销毁的物体
        RecycleObstaclelist[index].SetActive(false);
        // Indexing RecycleObstaclelist throws KeyNotFoundException if the index is not active, so
        // callers must pass the ObstacleIndex of a spawned obstacle. The object is parked at its
        // OriginPos and appended to the pool list, and PoolCount then grows by one.
        RecycleObstaclelist[index].transform.localPosition = RecycleObstaclelist[index].GetComponent<ObstacleDown>().OriginPos;
        GameObjectList.Add(RecycleObstaclelist[index]);
        RecycleList.Remove(RecycleObstaclelist[index]);
        RecycleObstaclelist.Remove(index);
        //计算池个数
        PoolCount++;
    }

    //回收类型1的障碍物
    void RecycleObstacle1(int index)
    {
        Obstacle1[] ObstacleList = RecycleObstaclelist[index].GetComponentsInChildren<Obstacle1>();
        foreach (var item in ObstacleList)
        {
            item.ReSetData();
        }
    }
    #endregion
    //停止游戏
    public void StopGame()
    {
        // Zeroes the speed of every pooled obstacle and sets isStopGame, which halts the speed-up
        // and spawning in Update.
        foreach (var item in ControlSpeed)
        {
            item.MoveSpeed = 0;
            isStopGame = true;
        } 
    }
    //继续游戏
    public void ContinueGame()
    {
        foreach (var item in ControlSpeed)
        {
            item.MoveSpeed = MoveSpeed;
            isStopGame = false;
        }
    }
    //重置
    public void ReSetData()
    {
        // The count is taken before the loop because each RecycleObstacle call removes the head of
        // RecycleList, so reading RecycleList[0] on every pass walks through all active obstacles.
        int AllCount = RecycleList.Count;
        for (int i = 0; i < AllCount; i++)
        {
            //每次取第一个索引进行回收
            ObstacleDown item = RecycleList[0].GetComponent<ObstacleDown>();
            RecycleObstacle(item.ObstacleIndex);
            item.isAddScore = false;

        }

        // After everything is returned to the pool, timing goes back to speed 10 and interval 1.3,
        // and the start screen and the score are reset.
        ReSetTime();
        //计时器启动
        StartManager.Instance.ReSetData();
        //分数清零
        ScoreManager.Instance.ReSetScore();
    }

    //生成测试物体
    void TestOneObstacle()
    {
        SpwanObstacles(4);
    }

    //生成测试物体
    public void SpwanObstacles(int index)
    {
        // index is a 1-based prefab number: 4 selects ObjectList[3], which was loaded from
        // Prefabs/4. The copy is a fresh instance under this transform and is kept outside the
        // pool and its collections.
        index --;
        GameObject obj = Instantiate(ObjectList[index], transform.position, Quaternion.identity, transform) as GameObject;
        ObstacleDown SpeedControl = obj.AddComponent<ObstacleDown>();
        SpeedControl.MoveSpeed = MoveSpeed;//用spwanManager中的速度
    }

    //生成打乱顺序物体
    public void SpwanObstacles()
    {
        if (!isStopGame)
        {
            // Random.Range with integers excludes the upper bound, so only the first PoolCount
            // entries of GameObjectList can be picked; with PoolCount 11 that means indices 0 to
            // 10.
            Randomindex = Random.Range(0, PoolCount);
            GameObjectList[Randomindex].SetActive(true);
            ObstacleDown SpeedControl = GameObjectList[Randomindex].GetComponent<ObstacleDown>();
            SpeedControl.isMove = false;
            SpeedControl.isRecycle = false;
            //加入回收集合
            RecycleObstaclelist.Add(SpeedControl.ObstacleIndex, GameObjectList[Randomindex]);
            // The dictionary Add would throw on an ObstacleIndex that is already active. The
            // picked object is removed from the pool list just after, so it cannot be picked again
            // while it is active.
            RecycleList.Add(GameObjectList[Randomindex]);
            //减去池对象
            GameObjectList.Remove(GameObjectList[Randomindex]);

            //计算池个数
            PoolCount--;

        }

    }

    void FillObjectPool()
    {
        // i runs from 1 to ObstacleCount so that ObstacleIndex equals the prefab number. Each copy
        // goes under ObjectPool and is deactivated before its ObstacleDown is added.
        for (int i = 1; i < ObstacleCount + 1; i++)
        {
            GameObject obj = Instantiate(ObjectList[i - 1], transform.position, Quaternion.identity, ObjectPool.transform) as GameObject;
            GameObjectList.Add(obj);
            //非激活状态
            obj.SetActive(false);
            ObstacleDown SpeedControl = obj.AddComponent<ObstacleDown>();
            SpeedControl.MoveSpeed = MoveSpeed;

            SpeedControl.ObstacleIndex = i;
            ControlSpeed.Add(SpeedControl);

        }
    }

    public void ReSetTime()
    {
        //改变期望速度
        MoveSpeed = 10;
        //改变生成速度
        SpwanTime = 1.3f;

        // Setting time to zero makes RunTime spawn as soon as the countdown next drops below zero.
        time = 0;
    }

    /// <summary>
    /// Returns its argument plus one, so 4 gives 5.
    /// </summary>
    int ShowIndex(int i)
    {
        i = i + 1;
        return i;
    }

    /// <summary>
    /// Waits the given number of seconds and then ends; it does nothing else.
    /// </summary>
    IEnumerator Delaytime(float time)
    {
        yield return new WaitForSeconds(time);
    }

    //返回加载的路径
    public string LoadIndex(string index)
    {
        // Builds the Resources path for a prefab name, so "5" gives "Prefabs/5".
        System.Text.StringBuilder sb = new System.Text.StringBuilder().AppendFormat("{0}{1}", path, index);
        return sb.ToString();
    }
}
