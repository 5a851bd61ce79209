/*
 * Runs a sorting level with eight garbage images and four bins. Start records each image's
 * starting world position and wires its click to OnImgClick. A click tests the image's current
 * position against the bins: if it is over none, the image goes back to its start; if it is over
 * one, the image is hidden and the bin number is recorded. Once items 2 to 8 all have a bin,
 * CheckWinOrLose compares the recorded bins with fixed expected ones and shows the win or lose
 * view.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第3关 垃圾分类
/// </summary>
public class PassThreeLogic : PassBase
{
    public PassThreeLogic()
    {
        passId = 3;
    }
    //垃圾相关
    private const int garbageCount = 8;
    /// <summary>
    /// Bin number per item, 1 to 4, with 0 meaning not yet placed; item n lives at index n - 1.
    /// </summary>
    private int[] garbageStatuses = new int[garbageCount];
    //垃圾图片
    private Transform[] garbageTrans = new Transform[garbageCount];
    private Vector3[] garbagePos = new Vector3[garbageCount];

    //垃圾桶相关
    private const int trashCount = 4;
    private Transform[] trashPos = new Transform[trashCount];
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 1; i < garbageCount + 1; i++)
        {
            // Local copy so that each listener keeps its own item number.
            int index = i;
            Transform obj = transform.Find("node_Main/img_Garbage_" + index);
            obj.GetComponent<Button>().onClick.AddListener(() => { OnImgClick(index); });
            garbageStatuses[i - 1] = 0;
            garbageTrans[i - 1] = obj;
            // World position, matching the world positions compared in CheckTrash and restored in
            // OnImgClick.
            garbagePos[i - 1] = obj.position;
        }

        for (int i = 1; i < trashCount + 1; i++)
        {
            trashPos[i - 1] = transform.Find("node_Main/img_Trash_" + i);
        }
    }
    /// <summary>
    /// 垃圾的交互 先检查垃圾在垃圾桶上 如果不是就换回原来的位置 是的话就检查那个垃圾桶 最后再判断是不是全部垃圾都划分了
    /// </summary>
    /// <param name="index"></param>
    private void OnImgClick(int index)
    {
        int result = CheckTrash(index);
        if (result == 0)
        {
            Debug.Log(garbagePos[index - 1]);
            Debug.Log(garbageTrans[index - 1].position);
            // The item is over no bin, so it returns to where it started and can be tried again.
            garbageTrans[index - 1].position = garbagePos[index - 1];
        }
        else
        {
            // A placed item is hidden and cannot be moved again, even if it went into the wrong
            // bin.
            garbageTrans[index - 1].gameObject.SetActive(false);
            garbageStatuses[index - 1] = result;
        }
        CheckResult();
    }

    /// <summary>
    /// 检查游戏进程时候都完成了
    /// </summary>
    private void CheckResult()
    {
        bool isCheckResult = true;
        for (int i = 0; i < garbageStatuses.Length; i++)
        {
            // Index 0 is skipped, so the judgement runs once items 2 to 8 are placed, whether or
            // not item 1 is.
            if (garbageStatuses[i] == 0 && i != 0)
            {
                isCheckResult = false;
            }
        }
        if (isCheckResult)
        {
            CheckWinOrLose();
        }
    }

    private int CheckTrash(int index)
    {
        Vector3 garbage = garbageTrans[index - 1].position;
        for (int i = 1; i < trashCount + 1; i++)
        {
            float trashPosX = trashPos[i - 1].position.x;
            float trashPosY = trashPos[i - 1].position.y;
            float width = trashPos[i - 1].GetComponent<RectTransform>().rect.width;
            float height = trashPos[i - 1].GetComponent<RectTransform>().rect.height;
            // A hit is when the item's centre lies within half the bin's rect width and height of
            // the bin's centre; bins are tested 1 to 4 and the first hit wins.
            if (Mathf.Abs(trashPosX - garbage.x) < (width / 2) && Mathf.Abs(trashPosY - garbage.y) < (height / 2))
            {
                garbageTrans[index - 1].gameObject.SetActive(false);
                return i;
            }
        }
        return 0;
    }

    private void CheckWinOrLose()
    {
        bool isWin = true;
        for (int i = 0; i < garbageStatuses.Length; i++)
        {
            int trash = garbageStatuses[i];
            // Expected bins: items 2 to 4 go to bin 4, items 5 to 7 to bin 1, and item 8 to bin 2;
            // item 1 has no requirement.
            if (i == 1 || i == 2 || i == 3)
            {
                if (trash != 4)
                {
                    isWin = false;
                    break;
                }
            }
            if (i == 4 || i == 5 || i == 6)
            {
                if (trash != 1)
                {
                    isWin = false;
                    break;
                }
            }
            if (i == 7)
            {
                if (trash != 2)
                {
                    isWin = false;
                    break;
                }
            }
        }
        if (isWin)
        {
            ShowWinView();
        }
        else
        {
            ShowLoseView();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
