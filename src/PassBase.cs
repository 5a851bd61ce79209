/*
 * Base for level scripts. Subclasses set passId and call ShowWinView or ShowLoseView, which look
 * up that pass's win or lose text and open WinViewLogic with a ResultInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassBase : MonoBehaviour
{
    /// <summary>
    /// 关卡Id
    /// </summary>
    protected int passId;

    /// <summary>
    /// 关卡数据列表
    /// </summary>
    private List<DataPass> dataPassList;

    /// <summary>
    /// 提示
    /// </summary>
    protected string tip = "";

    /// <summary>
    /// 关卡成功
    /// </summary>
    protected void ShowWinView()
    {
        if (dataPassList == null)
        {
            // Pass data is loaded on the first result and reused after that.
            dataPassList = Singleton<DataManager>.Instance.GetPasses();
        }

        ResultInfo info = new ResultInfo();
        info.passId = passId;
        // passId is 1-based: pass 3 reads element 2.
        info.info = dataPassList[passId - 1].Win;
        info.result = 1;
        // Records state 1 for the following pass before the UpdatePassComp notification, so
        // SelectPassViewLogic redraws its grid with that state.
        CacheManager.GetCacheLocal().SetPassState(passId + 1, 1);
        Singleton<NotifacitionCenter>.Instance.PushNotification(new NotifyEvent(EventDefine.UpdatePassComp, null));
        BCFramewrok.UI.BCUIPage.ShowPage<WinViewLogic>(info);
    }

    /// <summary>
    /// 关卡失败
    /// </summary>
    protected void ShowLoseView()
    {
        if (dataPassList == null)
        {
            dataPassList = Singleton<DataManager>.Instance.GetPasses();
        }

        ResultInfo info = new ResultInfo();
        info.passId = passId;
        info.info = dataPassList[passId - 1].Lose;
        info.result = 0;
        BCFramewrok.UI.BCUIPage.ShowPage<WinViewLogic>(info);
    }
}
