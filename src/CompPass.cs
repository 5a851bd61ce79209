using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡选择界面的关卡格子
/// </summary>
public class CompPass : MonoBehaviour
{
    private DataPass dataPass;
    private bool isOpen;

    /// <summary>
    /// May be called before Start, so the children are looked up here.
    /// </summary>
    public void UpdateComp(DataPass data)
    {
        if (dataPass == null)
        {
            GetComponent<Button>().onClick.AddListener(OnPassClick);
        }
        dataPass = data;

        // 第1关默认开启，其余关卡在存档状态为1时开启
        isOpen = data.ID == 1 || CacheManager.GetCacheLocal().GetPassState(data.ID) == 1;
        transform.Find("txt_Pass").GetComponent<Text>().text = data.ID.ToString();
        transform.Find("img_Lock").gameObject.SetActive(!isOpen);
    }

    private void OnPassClick()
    {
        // 未解锁的关卡点击无反应
        if (isOpen)
        {
            BCUIPage.ShowPage<PlotViewLogic>(dataPass.ID);
        }
    }
}
