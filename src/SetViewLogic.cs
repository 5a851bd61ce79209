/*
 * Settings popup with sound-effect and music switches. Awake reads each setting once from the
 * cached role Info and shows the matching open or close icon. Each toggle flips its field, swaps
 * the icons and writes "1" or "0" back to the role Info, saved with CacheManager.SetData. Close
 * and confirm only hide the page.
 */
using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置界面
/// </summary>
public class SetViewLogic : BCUIPage
{
    /// <summary>
    /// 音效开图标
    /// </summary>
    private Image img_Voice_Open;

    /// <summary>
    /// 音效关图标
    /// </summary>
    private Image img_Voice_Close;

    /// <summary>
    /// 音乐开图标
    /// </summary>
    private Image img_Music_Open;

    /// <summary>
    /// 音乐关图标
    /// </summary>
    private Image img_Music_Close;

    /// <summary>
    /// Kept across openings; only Awake and the voice toggle handler set it.
    /// </summary>
    private bool voiceIsOpen = true;

    private bool musicIsOpen = true;

    public SetViewLogic() : base(UIType.Normal, UIMode.DoNothing, UICollider.WithBg)
    {
        uiPath = "Prefabs/UIView/SetView";
    }

    public override void Awake(GameObject go)
    {
        transform.Find("node_Close").GetComponent<Button>().onClick.AddListener(() => Hide());
        transform.Find("node_Main/btn_Sure").GetComponent<Button>().onClick.AddListener(() => Hide());
        transform.Find("node_Main/node_Set/node_Voice/btn_Voice").GetComponent<Button>().onClick.AddListener(() =>
            onSwitchVoiceClick());
        transform.Find("node_Main/node_Set/node_Music/btn_Music").GetComponent<Button>().onClick.AddListener(() =>
            onSwitchMusicClick());

        img_Voice_Open = transform.Find("node_Main/node_Set/node_Voice/img_Voice_Open").GetComponent<Image>();
        img_Voice_Close = transform.Find("node_Main/node_Set/node_Voice/img_Voice_Close").GetComponent<Image>();
        img_Music_Open = transform.Find("node_Main/node_Set/node_Music/img_Music_Open").GetComponent<Image>();
        img_Music_Close = transform.Find("node_Main/node_Set/node_Music/img_Music_Close").GetComponent<Image>();

        Info roleInfo = CacheManager.GetCacheLocal().GetRoleInfo();
        // A missing setting counts as on; any stored value other than "1", such as "0", counts as
        // off.
        if (roleInfo.Voice == null)
        {
            voiceIsOpen = true;
        }
        else
        {
            voiceIsOpen = roleInfo.Voice == "1";
        }

        // Exactly one of the two icons is visible at a time.
        img_Voice_Open.gameObject.SetActive(voiceIsOpen);
        img_Voice_Close.gameObject.SetActive(!voiceIsOpen);

        if (roleInfo.Music == null)
        {
            musicIsOpen = true;
        }
        else
        {
            musicIsOpen = roleInfo.Music == "1";
        }

        img_Music_Open.gameObject.SetActive(musicIsOpen);
        img_Music_Close.gameObject.SetActive(!musicIsOpen);
    }

    public override void Refresh()
    {
        Info roleInfo = CacheManager.GetCacheLocal().GetRoleInfo();
    }

    private void onSwitchVoiceClick()
    {
        voiceIsOpen = !voiceIsOpen;
        img_Voice_Open.gameObject.SetActive(voiceIsOpen);
        img_Voice_Close.gameObject.SetActive(!voiceIsOpen);
        // Stored as "1" or "0", the form Awake reads back.
        int open = voiceIsOpen ? 1 : 0;
        //存储音效设置
        Info roleInfo = CacheManager.GetCacheLocal().GetRoleInfo();
        // Writes into the freshly fetched role Info and saves it whole under "d" together with its
        // other fields.
        roleInfo.Voice = open.ToString();
        CacheManager.SetData("d", roleInfo);
    }

    private void onSwitchMusicClick()
    {
        // Same pattern as the voice switch, applied to the Music field.
        musicIsOpen = !musicIsOpen;
        img_Music_Open.gameObject.SetActive(musicIsOpen);
        img_Music_Close.gameObject.SetActive(!musicIsOpen);
        int open = musicIsOpen ? 1 : 0;
        //存储音乐设置
        Info roleInfo = CacheManager.GetCacheLocal().GetRoleInfo();
        roleInfo.Music = open.ToString();
        CacheManager.SetData("d", roleInfo);
    }
}
