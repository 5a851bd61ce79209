/*
 * Runs a door puzzle in which a hole image bobs up and down while a bag button toggles between two
 * poses. Lowering the bag shows the hand, hides the key, flips the person and pauses the bob.
 * Tapping the hand then slides it left, and CheckPos compares its height with the hole's, setting
 * status to 2 on a match. Raising the bag at status 2 sets status to 3 and leaves the hand
 * visible, so the next hand tap wins.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PassFourLogic : PassBase
{
    Image img_Door;
    Image img_Hole;
    Image img_Key;
    Image img_Hand;
    Image img_Bag;
    Image img_Person;
    Image img_Dialog;
    Text txt_Dialog;

    bool bagIsDown;
    /// <summary>
    /// Starts at -1. It becomes 2 when the hand lines up with the hole and 3 when the bag is raised
    /// after that; no other values are assigned.
    /// </summary>
    int status = -1;
    Tweener tweener;
    private Vector3 handPos;

    public PassFourLogic()
    {
        passId = 4;
    }

    void Start()
    {
        img_Door = transform.Find("node_Main/img_Door").GetComponent<Image>();
        img_Hole = transform.Find("node_Main/img_Hole").GetComponent<Image>();
        img_Key = transform.Find("node_Main/img_Key").GetComponent<Image>();
        img_Hand = transform.Find("node_Main/img_Hand").GetComponent<Image>();
        img_Bag = transform.Find("node_Main/img_Bag").GetComponent<Image>();
        img_Person = transform.Find("node_Main/img_Person").GetComponent<Image>();
        img_Dialog = transform.Find("node_Main/img_Hole/img_Dialog").GetComponent<Image>();
        txt_Dialog = transform.Find("node_Main/img_Hole/txt_Dialog").GetComponent<Text>();



        Button btn_Bag = transform.Find("node_Main/img_Bag").GetComponent<Button>();
        btn_Bag.onClick.AddListener(onBagClick);

        Button btn_Hand = transform.Find("node_Main/img_Hand").GetComponent<Button>();
        btn_Hand.onClick.AddListener(onHandClick);

        // Records the hand's resting position so each slide is measured from the start, not from
        // where a previous slide left it.
        handPos = img_Hand.transform.localPosition;
        AddAnimation();
    }

    private void AddAnimation()
    {

        if(img_Hole.gameObject.GetComponent<DOTweenAnimation>()==null)
        {
            img_Hole.gameObject.AddComponent<DOTweenAnimation>();
        }

        // Tweens the hole to local y 60 over one second, and the endless yoyo loop swings it
        // between its start height and 60.
        tweener = img_Hole.gameObject.transform.DOLocalMoveY(60f, 1f);

        tweener.SetLoops(-1, LoopType.Yoyo);
        tweener.Play();
    }

    private void onBagClick()
    {
        var pos = img_Bag.transform.localPosition;

        if (bagIsDown)
        {
            bagIsDown = false;
            // The bag shifts 40 units and the person 30, each in the opposite direction from the
            // lowering branch, so the two branches undo each other.
            img_Bag.transform.localPosition = new Vector3(pos[0], pos[1] + 40);
            img_Person.transform.localScale = new Vector3(1, 1, 1);
            var pPos = img_Person.transform.localPosition;
            img_Person.transform.localPosition = new Vector3(pPos[0] + 30, pPos[1]);

            // Returning early leaves the hand shown, the key hidden and the bob paused, which is
            // what lets onHandClick reach its winning branch.
            if (status == 2)
            {
                status = 3;

                return;
            }


            img_Hand.gameObject.SetActive(false);
            img_Key.gameObject.SetActive(true);
            
            txt_Dialog.text = "走位，走位。";

            tweener.Play();
        } 
        else
        {
            bagIsDown = true;
            img_Bag.transform.localPosition = new Vector3(pos[0], pos[1] - 40);
            img_Person.transform.localScale = new Vector3(-1, 1, 1);
            var pPos = img_Person.transform.localPosition;
            img_Person.transform.localPosition = new Vector3(pPos[0] - 30, pPos[1]);

            img_Hand.gameObject.SetActive(true);
            img_Key.gameObject.SetActive(false);

            txt_Dialog.text = "。。。";

            // Pausing freezes the hole at its current height, so the player must lower the bag at
            // the right moment.
            tweener.Pause();
        }
    }


    private void onHandClick()
    {
        if(status == 3)
        {
            img_Hand.gameObject.SetActive(false);
            ShowWinView();
            return;
        }    

        if (!bagIsDown)
        {
            return;
        }

        if (img_Hand.gameObject.GetComponent<DOTweenAnimation>() == null)
        {
            img_Hand.gameObject.AddComponent<DOTweenAnimation>();
        }

        // Slides the hand 30 units left of its resting x, and CheckPos runs when the move
        // finishes.
        img_Hand.gameObject.transform.DOLocalMoveX(handPos.x - 30, 1f).OnComplete(CheckPos);
    }

    private void CheckPos()
    {
        var holeY = img_Hole.transform.localPosition.y;
        // The hand's y is offset by 20 before comparing, and a match means within 10 units. For
        // example, hole at 35 and hand at 52 gives 32, a gap of 3, so the check passes.
        var handY = img_Hand.transform.localPosition.y - 20;

        if(Mathf.Abs(handY - holeY) >= 10)
        {
            // On a miss the hand slides back to its resting x so the player can try again.
            img_Hand.gameObject.transform.DOLocalMoveX(handPos.x, 1f);
            return;
        }

        status = 2;
    }

    // Update is called once per frame
    void Update()
    {

        

    }
}
