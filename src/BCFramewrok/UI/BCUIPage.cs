/*
 * Keeps one page object per page class in a static dictionary keyed by class name. The first time
 * a page is shown, or after its object was destroyed, ShowPage makes the page and instantiates its
 * prefab from Resources under a Canvas root, which is created if missing. Each show then moves the
 * page to the front, calls Awake only for a new object, then Active and Refresh, and with
 * HideOther hides the other Normal pages. ClosePage and FindPage look pages up by the same name.
 * Subclasses set uiPath in their constructor and override the virtual hooks.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BCFramewrok.UI
{
    public enum UIType
    {
        Normal,
        PopUp,
    }

    public enum UIMode
    {
        DoNothing,
        HideOther,
        NeedBack,
    }

    public enum UICollider
    {
        None,
        Normal,
        WithBg,
    }

    /// <summary>
    /// 界面基类：每个界面类只有一个实例，界面预制体放在UIRoot下
    /// </summary>
    public class BCUIPage
    {
        public UIType type;
        public UIMode mode;

        public string uiPath;
        public object data;
        public GameObject gameObject;
        public Transform transform;

        private static Dictionary<string, BCUIPage> allPages = new Dictionary<string, BCUIPage>();
        private static GameObject uiRoot;

        public BCUIPage(UIType type, UIMode mode, UICollider collider)
        {
            this.type = type;
            this.mode = mode;
        }

        public virtual void Awake(GameObject go)
        {
        }

        public virtual void Active()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void Refresh()
        {
        }

        public static void ShowPage<T>() where T : BCUIPage, new()
        {
            ShowPage<T>(null);
        }

        /// <summary>
        /// 显示界面：第一次显示时先创建，放到最前，再激活、刷新
        /// </summary>
        public static void ShowPage<T>(object pageData) where T : BCUIPage, new()
        {
            string name = typeof(T).Name;
            // 界面物体被销毁后重新创建界面
            if (!allPages.TryGetValue(name, out BCUIPage page) || page.gameObject == null)
            {
                // A fresh instance replaces an entry whose object was destroyed, so that page's
                // fields, data included, start from their initial values.
                page = new T();
                allPages[name] = page;
            }

            page.data = pageData;
            // True whenever the page has no object yet, which after the step above is exactly the
            // case of a newly made page.
            bool isNew = page.gameObject == null;
            if (isNew)
            {
                if (uiRoot == null)
                {
                    uiRoot = new GameObject("UIRoot");
                    uiRoot.AddComponent<Canvas>();
                }
                GameObject prefab = Resources.Load<GameObject>(page.uiPath);
                page.gameObject = Object.Instantiate(prefab, uiRoot.transform);
                // Drops the "(Clone)" suffix that Instantiate adds, so the object is named like
                // its prefab.
                page.gameObject.name = prefab.name;
                page.transform = page.gameObject.transform;
            }

            // 放到最前，PopUp界面始终在Normal界面前面
            page.transform.SetAsLastSibling();
            // Only a Normal page lifts the open PopUps back above itself. For example, showing a
            // Normal page while a PopUp is open leaves the order Normal, then PopUp.
            if (page.type == UIType.Normal)
            {
                foreach (var other in allPages.Values)
                {
                    if (other.type == UIType.PopUp && other.gameObject != null)
                    {
                        other.transform.SetAsLastSibling();
                    }
                }
            }

            if (isNew)
            {
                // Awake runs before Active and Refresh so a subclass can wire up its children,
                // through transform, which was set above, before the first refresh.
                page.Awake(page.gameObject);
            }
            page.Active();
            page.Refresh();

            // Runs after this page is shown. It hides every other active Normal page and leaves
            // PopUps alone; the other modes hide nothing here.
            if (page.mode == UIMode.HideOther)
            {
                foreach (var other in allPages.Values)
                {
                    if (other != page && other.type == UIType.Normal && other.gameObject != null && other.gameObject.activeSelf)
                    {
                        other.Hide();
                    }
                }
            }
        }

        public static void ClosePage<T>() where T : BCUIPage
        {
            BCUIPage page = FindPage(typeof(T).Name);
            // A page never shown, or whose object was destroyed, comes back null from FindPage,
            // and nothing happens.
            if (page != null && page.gameObject.activeSelf)
            {
                page.Hide();
            }
        }

        /// <summary>
        /// 查找已打开的界面，没有返回null
        /// </summary>
        public static BCUIPage FindPage(string name)
        {
            allPages.TryGetValue(name, out BCUIPage page);
            // Returns hidden pages too. An entry whose object was destroyed counts as not found,
            // though it stays in the dictionary.
            return page != null && page.gameObject != null ? page : null;
        }
    }
}
