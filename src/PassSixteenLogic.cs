/*
 * Runs a three-round red-button challenge. Picking an item opens the node_Pass panel, and each
 * round of red clicks, tracked by progress, ends by revealing that item's image and hiding its
 * button. Round 0 counts ten clicks while a random chance can turn the button green, and any click
 * on green loses. Round 1 needs ten clicks and then a click on the swapped-in node_Red. Round 2
 * needs node_Red and then btn_RedClone, whose click shows the win view. progress, redClickCount
 * and isClick persist across item picks, so each round applies to whichever item was chosen last.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第16关的控制逻辑
/// </summary>
public class PassSixteenLogic : PassBase
{
    public PassSixteenLogic()
    {
        passId = 16;
    }

    /// <summary>
    /// Paired by index with itemImgs, so node_Thing must hold at least as many images as node_Item
    /// holds buttons.
    /// </summary>
    private Button[] itemBtns;
    private Image[] itemImgs;
    private bool isRed = true;

    private Button btn_Red;
    private Text txt_Count;
    private Button btn_Skip;

    private Button node_Red;
    private GameObject node_Pass;

    private int curIndex;

    private int redClickCount = 0;
    private int progress = 0;
    private bool isClick = false;
    private void Start()
    {
        itemBtns = transform.Find("node_Main/node_Item").GetComponentsInChildren<Button>();
        itemImgs = transform.Find("node_Main/node_Thing").GetComponentsInChildren<Image>();
        for (int i = 0; i < itemBtns.Length; i++)
        {
            Button btn = itemBtns[i];
            // Copying i gives each listener its own index; capturing the for-loop variable
            // directly would make every listener see its final value.
            int index = i;
            btn.onClick.AddListener(() => { OnItemClick(index); });
            itemImgs[i].gameObject.SetActive(false);
        }

        node_Pass = transform.Find("node_Main/node_Pass").gameObject;

        btn_Red = transform.Find("node_Main/node_Pass/btn_Red").GetComponent<Button>();
        txt_Count = transform.Find("node_Main/node_Pass/txt_Count").GetComponent<Text>();
        btn_Skip = transform.Find("node_Main/node_Pass/btn_Skip").GetComponent<Button>();
        node_Red = transform.Find("node_Main/node_Pass/node_Red").GetComponent<Button>();

        transform.Find("node_Main/node_Pass/btn_RedClone").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Only passes once node_Red has set isClick and left it set, which happens in round 2.
            if (!isClick)
            {
                return;
            }
            itemImgs[curIndex].gameObject.SetActive(true);
            itemBtns[curIndex].gameObject.SetActive(false);
            redClickCount = 0;
            txt_Count.text = "点击<color=red>红色</color>" + (10 - redClickCount) + "次";
            node_Pass.SetActive(false);
            ShowWinView();
        });

        btn_Red.GetComponent<Image>().color = Color.red;
        btn_Red.onClick.AddListener(OnRedClick);
        btn_Skip.onClick.AddListener(OnSkipClick);

        node_Red.onClick.AddListener(() =>
        {
            // isClick lets this fire once per swap; in round 2 it stays set, so btn_RedClone
            // accepts the next click.
            if (isClick)
            {
                return;
            }
            isClick = true;
            redClickCount++;
            txt_Count.text = "点击<color=red>红色</color>" + (10 - redClickCount) + "次";
            // In round 2 ThirdPass left the count at 8, so this click makes it 9 and stops here.
            if (progress == 2)
            {
                return;
            }
            // In round 1 SecondPass left the count at 9, so this click brings it to 10. This block
            // then reveals the item, restores btn_Red, moves on to round 2 and clears isClick.
            if (redClickCount >= 9)
            {
                itemImgs[curIndex].gameObject.SetActive(true);
                itemBtns[curIndex].gameObject.SetActive(false);
                redClickCount = 0;
                txt_Count.text = "点击<color=red>红色</color>" + (10 - redClickCount) + "次";
                node_Pass.SetActive(false);

                btn_Red.gameObject.SetActive(true);
                node_Red.gameObject.SetActive(false);
                progress = 2;
                isClick = false;
            }
        });
    }

    private void OnItemClick(int index)
    {
        // The chosen item is remembered for whichever round completes next.
        curIndex = index;
        node_Pass.SetActive(true);
        OnStartPass();
    }

    private void OnStartPass()
    {

    }

    //通关过程中的点击逻辑
    private void OnRedClick()
    {
        if (progress == 0)
        {
            FirstPass();
        }
        else if (progress == 1)
        {
            SecondPass();
        }
        else
        {
            ThirdPass();
        }
    }

    /// <summary>
    /// 第一步 每次点击有一定几率让红色变绿色，如果一直没随机到就只需要点够10次就算通关
    /// </summary>
    private void FirstPass()
    {
        if (!isRed)
        {
            ShowLoseView();
            return;
        }
        // The completing click is the tenth: nine counted clicks take the count from 0 to 9 and
        // the counter text from 10 down to 1.
        if (redClickCount >= 9)
        {
            itemImgs[curIndex].gameObject.SetActive(true);
            itemBtns[curIndex].gameObject.SetActive(false);
            redClickCount = 0;
            txt_Count.text = "点击<color=red>红色</color>" + (10 - redClickCount)+"次";
            node_Pass.SetActive(false);
            progress = 1;
            return;
        }
        redClickCount++;
        txt_Count.text = "点击<color=red>红色</color>" + (10 - redClickCount) + "次";

        // Range(1, 10) yields 1 to 9, so the values 1 and 2 turn the button green, a 2-in-9 chance
        // per counted click; the skip button then appears to undo it.
        int random = Random.Range(1, 10);
        if (random <= 2)
        {
            btn_Red.GetComponent<Image>().color = Color.green;
            isRed = false;
            btn_Skip.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 第二步 需要点9次 第10次会变颜色
    /// </summary>
    private void SecondPass()
    {
        // After nine counted clicks, the tenth hides btn_Red and shows node_Red, whose listener
        // finishes the round.
        if (redClickCount >= 9)
        {
            btn_Red.gameObject.SetActive(false);
            node_Red.gameObject.SetActive(true);
            return;
        }
        redClickCount++;
        txt_Count.text = "点击<color=red>红色</color>" + (10 - redClickCount) + "次";
    }

    private void ThirdPass()
    {
        // Round 2 swaps after eight clicks and also shows btn_RedClone, so node_Red must be
        // clicked first and then the clone.
        if (redClickCount >= 8)
        {
            btn_Red.gameObject.SetActive(false);
            node_Red.gameObject.SetActive(true);
            transform.Find("node_Main/node_Pass/btn_RedClone").gameObject.SetActive(true);
            return;
        }
        redClickCount++;
        txt_Count.text = "点击<color=red>红色</color>" + (10 - redClickCount) + "次";
    }
    //如果绿色了 让变回去
    private void OnSkipClick()
    {
        btn_Skip.gameObject.SetActive(false);
        btn_Red.GetComponent<Image>().color = Color.red;
        isRed = true;
    }
    void Update()
    {}
}
