/*
 * Runs a vertical shooter level. Once the start panel is dismissed, Update moves the fighter
 * according to the left and right flags, fires a player bullet twice a second, and spawns an enemy
 * with an aimed enemy bullet once a second. The flags change only through the public OnHeroLeft,
 * OnHeroRight and OnHeroStop methods. The end of the level comes through the public GameLose and
 * AddScore, which set isLose or isWin; either flag stops all per-frame work, and isOver reports
 * it. The refuse button on the start panel skips the game and shows the win view.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 第七关的控制逻辑
/// </summary>
public class PassSevenLogic : PassBase
{
    public PassSevenLogic()
    {
        passId = 7;
    }

    //战机UI组件
    private Image img_Hero;
    //左右移动按钮
    private Button btn_Left;
    private Button btn_Right;

    private Button btn_Start;
    private Button btn_Refuse;

    //战机移动方向
    private bool isLeft = false;
    private bool isRight = false;

    private Transform node_Bullet;
    private Transform node_Enemy;

    private bool isLose = false;
    private bool isWin = false;
    /// <summary>
    /// Horizontal fighter speed in local units per second; Update multiplies it by Time.deltaTime.
    /// </summary>
    private int speed = 100;

    private bool isStart = false;
    private int score = 0;

    private Vector3 startPos;

    private void Start()
    {
        //初始化组件
        img_Hero = transform.Find("node_Main/img_Hero").GetComponent<Image>();

        btn_Left = transform.Find("node_Main/btn_Left").GetComponent<Button>();
        btn_Right = transform.Find("node_Main/btn_Right").GetComponent<Button>();

        btn_Start = transform.Find("node_Main/node_Start/btn_Start").GetComponent<Button>();
        btn_Refuse = transform.Find("node_Main/node_Start/btn_Refuse").GetComponent<Button>();

        // Records the start button's local position so that OnStartClick can tell whether the
        // button has been moved.
        startPos = btn_Start.transform.localPosition;

        node_Bullet = transform.Find("node_Main/node_Bullet");
        node_Enemy = transform.Find("node_Main/node_Enemy");
        //添加点击事件
        btn_Start.onClick.AddListener(OnStartClick);
        btn_Refuse.onClick.AddListener(OnRefuseClick);
    }

    private void OnStartClick()
    {
        // The click is ignored unless the start button sits exactly where Start recorded it, so
        // moving it away from that spot disables starting.
        if (btn_Start.transform.localPosition != startPos)
        {
            return;
        }
        // Hiding the start panel and setting isStart lets Update begin moving, firing and
        // spawning.
        transform.Find("node_Main/node_Start").gameObject.SetActive(false);
        isStart = true;
    }

    private void OnRefuseClick()
    {
        ShowWinView();
    }

    /// <summary>
    /// 战机移动
    /// </summary>
    public void OnHeroLeft()
    {
        // Left and right exclude each other: pressing one clears the other, and OnHeroStop clears
        // both, so Update applies at most one direction per frame.
        isLeft = true;
        isRight = false;
    }

    public void OnHeroRight()
    {
        isRight = true;
        isLeft = false;
    }

    public void OnHeroStop()
    {
        isLeft = false;
        isRight = false;
    }

    /// <summary>
    /// 生成战机子弹
    /// </summary>
    private void SpawnHeroBullet()
    {
        Vector3 heroPos = img_Hero.transform.localPosition;

        GameObject obj = Instantiate(Resources.Load("Prefabs/Comp/img_Bullet") as GameObject,new Vector3(0, 0, 0), Quaternion.identity, node_Bullet);
        Image img = obj.GetComponent<Image>();
        Sprite sprite = Resources.Load("UI/Pass/pass_bullet_1", typeof(Sprite)) as Sprite;
        img.sprite = sprite;

        // The bullet starts 85 units above the fighter and flies linearly to y = 300 in 5 s; the 5
        // s Destroy removes it when the tween ends.
        obj.transform.localPosition = new Vector3(heroPos.x, heroPos.y + 85);
        if (obj.GetComponent<DOTweenAnimation>() == null)
        {
            obj.AddComponent<DOTweenAnimation>();
        }
        obj.transform.DOLocalMoveY(300, 5).SetEase(Ease.Linear);
        Destroy(obj, 5);
    }

    /// <summary>
    /// 生成敌人
    /// </summary>
    private void SpawnEnemy()
    {
        // The integer overload of Random.Range excludes its maximum, so x is a whole number from
        // -155 to 155, and the index below is 1 or 2, which picks img_Enemy_1 or img_Enemy_2.
        float randomX = Random.Range(-155, 156);
        float posY = 260;
        int randomIndex = Random.Range(1, 3);
        GameObject obj = GameUtil.CreateComp("img_Enemy_" + randomIndex, node_Enemy, new Vector3(randomX, posY));
        if (obj.GetComponent<DOTweenAnimation>() == null)
        {
            obj.AddComponent<DOTweenAnimation>();
        }
        // The enemy crosses from y = 260 to -260 in 5 s, which is 104 units per second, and is
        // destroyed when it arrives.
        obj.transform.DOLocalMoveY(-260, 5).SetEase(Ease.Linear);
        Destroy(obj, 5);

        // This is read right after creation, so it is the spawn position; the enemy bullet starts
        // 90 units below it.
        Vector3 enemyPos = obj.transform.localPosition;
        GameObject objBullet = GameUtil.CreateComp("img_Bullet", node_Bullet, new Vector3(enemyPos.x, enemyPos.y - 90));
        Image img = objBullet.GetComponent<Image>();
        Sprite sprite = Resources.Load("UI/Pass/pass_bullet_2", typeof(Sprite)) as Sprite;
        img.sprite = sprite;

        Vector3 heroPos = img_Hero.transform.localPosition;
        Vector3 bulletPos = new Vector3(enemyPos.x, enemyPos.y - 90);

        // Flipping y and then rotating Vector3.down onto the bullet-to-fighter vector points the
        // sprite at where the fighter stood at spawn time.
        objBullet.transform.localScale = new Vector3(1, -1, 1);

        objBullet.transform.localRotation = Quaternion.FromToRotation(Vector3.down, heroPos - bulletPos);

        if (objBullet.GetComponent<DOTweenAnimation>() == null)
        {
            objBullet.AddComponent<DOTweenAnimation>();
        }
        // The bullet travels to 1.5 times the fighter's local coordinates in 3 s; for a fighter at
        // (40, -200) the target is (60, -300). It is destroyed after those 3 s.
        objBullet.transform.DOLocalMove(new Vector3(heroPos.x * 1.5f, heroPos.y * 1.5f), 3).SetEase(Ease.Linear);
        Destroy(objBullet, 3);
    }

    /// <summary>
    /// 战机中弹  游戏失败
    /// </summary>
    public void GameLose()
    {
        // isLose stops Update's work, and the HeroCtrl component is then removed from the fighter.
        isLose = true;
        ShowLoseView();
        Destroy(img_Hero.gameObject.GetComponent<HeroCtrl>());
    }

    /// <summary>
    /// 战机击中敌人  分数+1
    /// </summary>
    public void AddScore()
    {
        // At 100 hits isWin is set, which halts movement and spawning in Update.
        score = score + 1;
        if (score >= 100)
        {
            isWin = true;
            ShowLoseView();
        }
    }

    public bool isOver()
    {
        return isLose || isWin;
    }

    //定时任务
    private float bulletTimer = 0;
    private float enemyTimer = 0;
    private void Update()
    {
        if (!isStart)
        {
            return;
        }
        if (isLose || isWin)
        {
            return;
        }
        //移动战机
        Vector3 pos = img_Hero.transform.localPosition;
        // The bound is tested before moving, so the fighter can pass ±138 by one step. At speed
        // 100 and deltaTime 0.02 it moves 2 units, so from x = -137 it ends at -139 and stops
        // there.
        if (isLeft && pos.x > -138)
        {
            img_Hero.transform.localPosition = new Vector3(pos.x - speed * Time.deltaTime, pos.y);
        }
        if (isRight && pos.x < 138)
        {
            img_Hero.transform.localPosition = new Vector3(pos.x + speed * Time.deltaTime, pos.y);
        }
        //定时生成战机子弹
        bulletTimer += 2 * Time.deltaTime;
        if (bulletTimer >= 1)
        {
            bulletTimer -= 1;
            SpawnHeroBullet();
        }
        // Uses the same carry-over at single speed, so one enemy spawns per second.
        enemyTimer += Time.deltaTime;
        if (enemyTimer >= 1)
        {
            enemyTimer -= 1;
            SpawnEnemy();
        }
    }
}
