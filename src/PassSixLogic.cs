/*
 * Runs a three-lane dodging level. Update spawns a car on a timer into a lane chosen by
 * GetInitPos, tweens it down the screen, and lowers the remaining distance by 20 per car until it
 * reaches 0 and the win view shows. The left and right buttons step img_Hero between lanes. Every
 * frame, CheckResult compares the hero against carList, the cars still tracked, and ends the level
 * on overlap. As the distance falls, spawns get faster, cars already on screen are sped up once,
 * and from 500 on the two buttons swap places every 2 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 第六关的逻辑控制
/// </summary>
public class PassSixLogic : PassBase
{
    public PassSixLogic()
    {
        passId = 6;
    }
    //向左向右按钮 和 自己
    private Button btn_Left;
    private Button btn_Right;
    private Image img_Hero;
    private Text txt_Dis;
    //车辆生成的父级节点
    private Transform carParent;

    //车辆的位置
    private Vector3 pos_1 = new Vector3(-100, 400);
    private Vector3 pos_2 = new Vector3(0, 400);
    private Vector3 pos_3 = new Vector3(100, 400);
    private List<Vector3> posList = new List<Vector3>();

    //当前生成的车
    private List<GameObject> carList = new List<GameObject>();
    //初始生成的车辆
    private List<int> initPos = new List<int>();

    //总距离
    private int dis = 2000;

    private void Start()
    {
        //初始化组件
        btn_Left = transform.Find("node_Main/btn_Left").GetComponent<Button>();
        btn_Right = transform.Find("node_Main/btn_Right").GetComponent<Button>();
        img_Hero = transform.Find("node_Main/img_Hero").GetComponent<Image>();
        txt_Dis = transform.Find("node_Main/txt_Dis").GetComponent<Text>();
        txt_Dis.text = "距离目的地还剩 <color=" + ConstDefine.COLOR_RED + ">" + dis + "</color> 米";
        carParent = transform.Find("node_Main/node_Car");
        //添加左右按钮点击事件
        btn_Left.onClick.AddListener(OnBtnLeftClick);
        btn_Right.onClick.AddListener(OnBtnRightClick);

        posList.Add(pos_1);
        posList.Add(pos_2);
        posList.Add(pos_3);
    }

    // 按钮左移点击
    private void OnBtnLeftClick()
    {
        Vector3 curPos = img_Hero.transform.localPosition;
        // Steps are 100 units, so from x = 0 the hero goes to -100, and at -100 this test refuses
        // another step. The 90 threshold leaves room for small offsets from the lane positions.
        if (curPos.x <= -90)
        {
            return;
        }
        img_Hero.transform.localPosition = new Vector3(curPos.x - 100, curPos.y);
    }
    //按钮右移点击
    private void OnBtnRightClick()
    {
        Vector3 curPos = img_Hero.transform.localPosition;
        if (curPos.x >= 90)
        {
            return;
        }
        img_Hero.transform.localPosition = new Vector3(curPos.x + 100, curPos.y);
    }

    //生成一个车的方法
    private void SpawnCar(float moveTime)
    {
        GameObject obj = Instantiate(Resources.Load("Prefabs/Comp/img_Car") as GameObject, new Vector3(0, 0, 0), Quaternion.identity, carParent);
        Image img = obj.GetComponent<Image>();
        // Random.Range with ints excludes the top value, so only sprites pass_car_1 to pass_car_6
        // are used.
        int random = Random.Range(1, 7);
        Sprite sprite = Resources.Load("UI/Pass/pass_car_" + random, typeof(Sprite)) as Sprite;
        img.sprite = sprite;
        int lane = GetInitPos();

        Vector3 targetPos = posList[lane];
        obj.transform.localPosition = targetPos;

        carList.Add(obj);
        if (obj.GetComponent<DOTweenAnimation>() == null)
        {
            obj.AddComponent<DOTweenAnimation>();
        }
        // Cars travel 740 units, from y = 400 to -340, in moveTime seconds; the Destroy with the
        // same delay removes them at the end of the tween.
        obj.transform.DOLocalMoveY(-340, moveTime).SetEase(Ease.Linear).OnComplete(OnMoveComplete);
        Destroy(obj, moveTime);
    }

    /// <summary>
    /// 车体移动后的逻辑
    /// </summary>
    private void OnMoveComplete()
    {
        // Drops the oldest entry, which relies on cars finishing in the order they were spawned.
        carList.RemoveAt(0);
    }

    /// <summary>
    /// 每一帧检查碰撞情况
    /// </summary>
    private void CheckResult()
    {
        foreach (var car in carList)
        {
            Debug.Log(carList.Count);
            if (car != null)
            {
                Debug.Log(car.transform.localPosition);
                Vector3 pos = car.transform.localPosition;
                Vector3 heroPos = this.img_Hero.transform.localPosition;
                float heightCar = car.transform.GetComponent<RectTransform>().rect.height;
                float heightHero = this.img_Hero.transform.GetComponent<RectTransform>().rect.height;
                // A hit needs the car and hero x values to be exactly equal, which holds while
                // both sit on the shared lane columns.
                if (pos.x == heroPos.x)
                {
                    // This is vertical overlap with 20 units of slack: with a 100-high car and a
                    // 120-high hero, centres closer than 90 count as a crash.
                    if (Mathf.Abs(pos.y - heroPos.y) < (heightCar / 2 + heightHero / 2 - 20))
                    {
                        // GameOver slows the remaining cars before isLose halts Update.
                        GameOver();
                        ShowLoseView();
                        isLose = true;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 随机生成车辆根据上一个生成的车
    /// </summary>
    /// <returns></returns>
    private int GetInitPos()
    {
        // The first two cars go to the middle lane and then the right lane.
        if (initPos.Count == 0)
        {
            initPos.Add(1);//第一个直接返回中间
            return 1;
        }
        else if (initPos.Count == 1)
        {
            initPos.Add(2);//第二个直接返回右边
            return 2;
        }
        int now = initPos[initPos.Count - 1];
        int last = initPos[initPos.Count - 2];

        // After lane 0 then lane 1, the next car goes to lane 0; after lane 2 then lane 1, it goes
        // to lane 2. Any other pair draws a lane from 0 to 2, so after the history [1, 2] the next
        // lane is random.
        if (now == 1 && last == 0)
        {
            initPos.Add(0);
        }
        else if (now == 1 && last == 2)
        {
            initPos.Add(2);
        }
        else
        {
            initPos.Add(Random.Range(0, 3));
        }
        int result = initPos[initPos.Count - 1];
        // Trimming after the add keeps the list at 19 entries.
        if (initPos.Count >= 20)//为了防止内存占用过大，记录满20个后移除最早的一个
        {
            initPos.RemoveAt(0);
        }
        return result;
    }

    private bool isChange = false;
    private void ChangeLowSpeedCar()
    {
        if (isChange)
        {
            return;
        }
        GameUtil.ShowMessage("难度升级，速度变快啦");
        isChange = true;
        foreach (var car in carList)
        {
            if (car != null)
            {
                // The remaining path to -340 is divided by 185 units per second, the speed of a 4
                // s car over 740 units. A car at y = 30 gets 370 / 185 = 2 s, instead of its
                // slower 6 s pace of about 123 units per second.
                float moveTime = (car.transform.localPosition.y + 340) / 185;
                car.transform.DOLocalMoveY(-340, moveTime).SetEase(Ease.Linear);
                Destroy(car, moveTime);
            }
        }
    }

    private void GameOver()
    {
        foreach (var car in carList)
        {
            if (car != null)
            {
                // A 1000 s tween leaves the cars nearly still behind the lose view; the Destroy
                // calls scheduled earlier still apply.
                float moveTime = 1000;
                car.transform.DOLocalMoveY(-340, moveTime).SetEase(Ease.Linear);
            }
        }
    }

    //记录时间 每秒生成一辆车
    private float timer = 0;
    private bool isArrive = false;
    private bool isLose = false;
    private int diff = 0;

    private float diffTimer = 0;
    private bool isTip = false;
    private void Update()
    {
        // Collisions are checked only until arrival, so no car can turn the win into a loss.
        if (isLose || isArrive)
        {
            return;
        }
        CheckResult();
        if (isLose)
        {
            return;
        }
        // Until 1800 m remain, a car spawns every second and takes 6 s to cross; from then on it
        // is every 0.6 s and 4 s. Starting from 2000 m, the first ten cars take about 10 s and the
        // other 90 take about 54 s.
        float intervalTime = 1;
        float moveTime = 6;
        if (dis <= 1800)
        {
            intervalTime = 0.6f;
            moveTime = 4;
            diff = 1;
        }
        if (dis <= 500)
        {
            diff = 2;
        }
        timer += Time.deltaTime;
        if (timer >= intervalTime)
        {
            // ChangeLowSpeedCar runs on the first spawn after the switch and afterwards returns
            // early because of isChange; once diff is 2 it is no longer called.
            if (diff == 1)
            {
                ChangeLowSpeedCar();
            }
            timer -= intervalTime;
            SpawnCar(moveTime);
            //每生成一辆车= 20米
            if (dis > 0)
            {
                dis -= 20;
                string str = "距离目的地还剩 <color=" + ConstDefine.COLOR_RED + ">" + dis + "</color> 米";
                // The count turns green only below 500, while the button swapping below already
                // starts at 500.
                if (dis < 500)
                {
                    str = "距离目的地还剩 <color=" + ConstDefine.COLOR_GREEN + ">" + dis + "</color> 米";
                }
                txt_Dis.text = str;
            }
            else
            {
                isArrive = true;
                ShowWinView();
            }
        }

        if (diff == 2)
        {
            diffTimer += Time.deltaTime;
            // Swapping the buttons' positions every 2 s puts each control on the other side; the
            // click handlers stay with the same buttons.
            if (diffTimer >= 2)
            {
                diffTimer -= 2;
                Vector3 temp = btn_Left.transform.localPosition;
                btn_Left.transform.localPosition = btn_Right.transform.localPosition;
                btn_Right.transform.localPosition = temp;
            }
        }
        if (diff == 2 && !isTip)
        {
            // isTip makes the warning show only once.
            isTip = true;
            GameUtil.ShowMessage("难度升级，方向键错乱啦");
        }
    }
}
