/*
 * Runs the title screen. It wires the start, settings and sound buttons, shows the start button
 * only if a signature check passes, and scrolls random text lines across a node. Awake registers
 * Update with the framework Timer. Each call counts down to the next spawn, rolls the row for the
 * following line, and may destroy the oldest line. createDanMuEntity reads the barrageContent and
 * rowChangeIdx that Update sets, and queues each line in creation order.
 */
using BCFramewrok.Timer;
using BCFramewrok.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class StartViewLogic : BCUIPage
{
    private Button btn_StartGame;
    private Button btn_Set;
    private Button btn_Voice;
    [HideInInspector]
    public string[] DanMuStrings = new string[]
    {
            "我TM笑的格外猖狂",
            "年轻人，996是福报2333",
            "淳朴",
            "又来了又来了",
            "你醒啦",
            "假的，我不相信你",
            "好了，赶紧起床打游戏啦！",
            "什么？汪汪汪？",
            "你看什么呢我请问",
            "卑职这就去办",
            "刚才睡着了",
            "来，在你右边儿画一道彩虹",
            "来，左边儿跟我一起画个龙",
    };

    private bool voiceIsOpen = true;
    /// <summary>
    /// Only the head of this queue is tested for removal, and at most one line is removed per
    /// Update call.
    /// </summary>
    private Queue<GameObject> barrageQueue = new Queue<GameObject>();


    private GameObject prefabBarrage;
    private GameObject barrageParent;
    private GameObject txtBarrages;
    private float productionTimer;

    private int[] barragesRowPos = new int[] { 9, 59, 109 };
    private int rowChangeIdx;
    private int rowChangeMiddle;
    private Vector3 barragePos;
    /// <summary>
    /// This starts as the all-zero default quaternion, which is not a valid rotation. Setting its
    /// euler angles to zero turns it into the identity.
    /// </summary>
    private Quaternion barrageRot;
    private string barrageContent;

    public StartViewLogic() :
        base(BCFramewrok.UI.UIType.Normal, BCFramewrok.UI.UIMode.DoNothing, BCFramewrok.UI.UICollider.None)
    {
        uiPath = "Prefabs/UIView/StartView";
    }

    public override void Awake(GameObject go)
    {
        btn_StartGame = transform.Find("btn_StartGame").GetComponent<Button>();
        btn_Set = transform.Find("btn_Set").GetComponent<Button>();
        btn_Voice = transform.Find("btn_Voice").GetComponent<Button>();

        btn_StartGame.onClick.AddListener(OnStartGameClick);
        btn_Set.onClick.AddListener(OnSetClick);
        btn_Voice.onClick.AddListener(OnVoiceClick);

        rowChangeIdx = barragesRowPos[0];
        barragePos = new Vector3(96, rowChangeIdx, 0);
        barrageRot.eulerAngles = new Vector3(0, 0, 0);
        productionTimer = 2.0f;


        prefabBarrage = Resources.Load<GameObject>("Prefabs/txt_Barrage");
        barrageParent = transform.Find("node_Barrage").gameObject;

        // The barrage countdown and cleanup advance only through these Timer callbacks.
        Timer.Register(0, null, Update);

        // Hidden first, so it appears only when CheckPkgIsCorrect returns true. Otherwise a
        // CommonTipViewLogic tip page is shown.
        btn_StartGame.gameObject.SetActive(false);
        if (CheckPkgIsCorrect())
        {
            btn_StartGame.gameObject.SetActive(true);
        }else
        {
            BCUIPage.ShowPage<CommonTipViewLogic>(new Message() { content = "请支持正版" });
        }

    }

    private bool CheckPkgIsCorrect()
    {
        // Uses Unity's Android bridge to fetch this package's info with GET_SIGNATURES, then
        // compares the hashCode of the first signature with a fixed constant. Missing signatures
        // or a different hash both return false.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject packageManager = jo.Call<AndroidJavaObject>("getPackageManager");
        string packageName = jo.Call<string>("getPackageName");

        int signaturesFlag = (int)packageManager.GetStatic<int>("GET_SIGNATURES");
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, signaturesFlag);
        AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
        if(signatures != null && signatures.Length > 0)
        {
            int hashCode2 = signatures[0].Call<int>("hashCode");
            if (hashCode2 == 2066045657)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false ;


}

    private void OnStartGameClick()
    {
        BCUIPage.ShowPage<GameViewLogic>();
        Hide();
    }
    private void OnSetClick()
    {
        Singleton<NotifacitionCenter>.Instance.PushNotification(new NotifyEvent(EventDefine.SetClick, "123"));
    }
    private void OnVoiceClick()
    {
        voiceIsOpen = !voiceIsOpen;
        string strPath = voiceIsOpen == true ? "UI/btn/btn_voice_open" : "UI/btn/btn_voice_close";
        btn_Voice.GetComponent<Image>().sprite = Resources.Load<Sprite>(strPath);
        
    }


    private void Update(float dt)
    {
 
        // Counts down by Time.deltaTime and resets to 2.0 instead of adding to it, so any
        // overshoot is discarded and spawns are at least 2 seconds apart.
        productionTimer -= Time.deltaTime;
        if (productionTimer <= 0f)
        {
            // The integer Random.Range excludes its upper bound, so every index from 0 to Length-1
            // can be picked.
            int getIdx = Random.Range(0,DanMuStrings.Length);
            barrageContent  = DanMuStrings[getIdx];
            createDanMuEntity();
            productionTimer = 2.0f;
        }

        // The row is rolled on every call after any spawn, so a new line uses the row rolled on
        // the call before.
        rowChangeMiddle = Random.Range(1, 4);
        switch (rowChangeMiddle)
        {
            case 1:
                rowChangeIdx = barragesRowPos[0];
                break;
            case 2:
                rowChangeIdx = barragesRowPos[1];
                break;
            case 3:
                rowChangeIdx = barragesRowPos[2];
                break;
            default:

                Debug.Log("没有满足任何一行");
                break;

        }

 

        if(barrageQueue.Count > 0)
        {
            GameObject barrage = barrageQueue.Peek();
            // A line that starts at x 290 with a 20-second tween to -1200 moves 74.5 units per
            // second. It passes -999 after about 17.3 seconds, before the tween ends.
            if (barrage.transform.localPosition.x < -999f)
            {
                barrageQueue.Dequeue();
                Object.Destroy(barrage);
                Debug.Log("save==="+barrageQueue.Count);
            }    
        }




    }
    public void createDanMuEntity()
    {

        // The line is reparented after instantiation, and its scale, rotation and local position
        // are then overwritten, so barragePos does not decide where it appears.
        txtBarrages = Object.Instantiate(prefabBarrage, barragePos, barrageRot);
       

        if (txtBarrages != null)
        {
            txtBarrages.transform.SetParent(barrageParent.transform);
            txtBarrages.GetComponent<Text>().fontSize = Random.Range(20, 45);
            txtBarrages.transform.localScale = new Vector3(1f, 1f, 1f);

            barrageRot.eulerAngles = new Vector3(0, 0, 0);
            txtBarrages.transform.localRotation = barrageRot;
            txtBarrages.transform.localPosition = new Vector3(290, rowChangeIdx, 0);
            txtBarrages.transform.GetComponent<Text>().text = barrageContent;

            // The scroll starts only if the prefab has no DOTweenAnimation. Its duration is 15 to
            // 39 seconds, so a later line can overtake the queue head.
            if (txtBarrages.GetComponent<DOTweenAnimation>() == null)
            {
                txtBarrages.AddComponent<DOTweenAnimation>();
                txtBarrages.transform.DOLocalMoveX(-1200, Random.Range(15, 40));
            }
          
            barrageQueue.Enqueue(txtBarrages);

        }

    }


}
