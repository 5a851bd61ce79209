/*
 * Lets the player fill a four-slot cart from a grid of item buttons and then confirm. Each item
 * tap clones that button into the first empty slot's parent and records its index in carts.
 * Tapping a clone destroys it and frees the slot. Confirming wins when at least three cart entries
 * match winItems.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PassFourteenLogic : PassBase
{
    Button[] btn_Items;
    /// <summary>
    /// These are indices into btn_Items, in the child order returned by GetComponentsInChildren.
    /// </summary>
    int[] winItems = new int[] { 2, 8, 10, 14 };
    /// <summary>
    /// -1 marks an empty slot, and any other value is the index of the item placed there.
    /// </summary>
    int[] carts = new int[] { -1, -1, -1, -1 };

    Transform[] parentTrans;

    public PassFourteenLogic()
    {
        passId = 14;
    }

    void Start()
    {
        btn_Items = transform.Find("node_Main/node_Items").GetComponentsInChildren<Button>();

        for (int i = 0; i < btn_Items.Length; i++)
        {
            var btn = btn_Items[i];
            int index = i;
            btn.onClick.AddListener(() => {
                onItemClick(index);
            });
        }

        // GetComponentsInChildren includes node_Parent's own Transform at index 0, hence the i + 1
        // offset when parenting clones.
        parentTrans = transform.Find("node_Main/node_Parent").GetComponentsInChildren<Transform>();
        transform.Find("node_Main/btn_Sure").GetComponent<Button>().onClick.AddListener(() => {
            CheckResult();
        });
    }

    private void onItemClick(int index)
    {
        for (int i = 0; i < carts.Length; i++)
        {
            if (carts[i] == -1)
            {
                // When all four slots are taken, the loop finds no -1 and the tap does nothing.
                var go = GameObject.Instantiate(btn_Items[index].gameObject, parentTrans[i + 1]);
                go.transform.localPosition = new Vector3(0, 0, 0);
                carts[i] = index;
                go.GetComponent<Button>().onClick.AddListener(() => {
                    // The method returns right after this, so the captured i still holds this
                    // slot's number when the clone is tapped.
                    onCartClick(i, index);
                });
                return;
            }
        }
    }

    private void onCartClick(int cart, int index)
    {
        // Relies on the tapped clone being the event system's current selection, since the clone
        // itself is not passed in.
        GameObject.Destroy(EventSystem.current.currentSelectedGameObject);
        carts[cart] = -1;
    }

    private void CheckResult()
    {
        int count = 0;

        // A winning item placed twice counts twice. For example, carts {2, 2, 2, -1} gives 3 and
        // wins.
        foreach (var c in carts)
        {
            foreach (var w in winItems)
            {
                if (c == w)
                {
                    count++;
                }
            }
        }

        if (count >= 3)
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
