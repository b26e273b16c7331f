/*
 * Turns a horizontal ScrollRect into paged snapping, where page k sits at normalized position k *
 * LengOfSroll. Drag begin records the page the drag started from, drag end picks a target page,
 * and Update eases the scroll to it. UpdateChange, run from OnDrawGizmos and the context menu,
 * sets up the ScrollRect and computes the page count and spacing that the drag handlers rely on.
 * OnEnable separately tints four boss materials from the stored max_lv.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


[RequireComponent(typeof(ScrollRect))]
public class ScrollSnap : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {

    public ScrollRect Scroll;
    public RectTransform ScrollRectTransform;
    public GridLayoutGroup LayoutGroup;
    public int NumOfPage;

    public int CurPage;
    public int OldPage;
    public int PageMoveTo;

    /// <summary>
    /// Normalized distance between pages; with 5 content children NumOfPage is 4 and this is 0.25,
    /// giving pages 0 to 4.
    /// </summary>
    public float LengOfSroll;

    public bool IsDrawing;
    public bool IsMoving;

    public float MoveSpeed = 8;
    public float PercentOfMoveDistance = 0.05f;

    public Material boss1, boss2, boss3, boss4;


    public void OnEnable()
    {
        // Boss N's material turns white once max_lv reaches N and black below that. A max_lv of 5
        // or more matches no branch and leaves the colors as they were, and boss1 is never
        // changed.
        if (PlayerPrefs.GetInt("max_lv", 1) < 2)
        {
            boss2.color = Color.black;
            boss3.color = Color.black;
            boss4.color = Color.black;
        }
        else if (PlayerPrefs.GetInt("max_lv", 1) < 3)
        {
            boss2.color = Color.white;
            boss3.color = Color.black;
            boss4.color = Color.black;
        }
        else if (PlayerPrefs.GetInt("max_lv", 1) < 4)
        {
            boss2.color = Color.white;
            boss3.color = Color.white;
            boss4.color = Color.black;
        }
        else if (PlayerPrefs.GetInt("max_lv", 1) < 5)
        {

            boss2.color = Color.white;
            boss3.color = Color.white;
            boss4.color = Color.white;
        }
    }
    private void Update()
    {
        if(!IsDrawing && IsMoving)
        {
            // Runs only after release; each frame closes a MoveSpeed * deltaTime fraction of the
            // gap and stops once within 0.01.
            Scroll.horizontalNormalizedPosition = Mathf.Lerp(Scroll.horizontalNormalizedPosition, PageMoveTo * LengOfSroll, MoveSpeed * Time.deltaTime);

            if(Mathf.Abs(Scroll.horizontalNormalizedPosition - PageMoveTo * LengOfSroll) <= 0.01f)
            {
                IsMoving = false;
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // play sound
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        IsDrawing = true;
        // Dividing by the page spacing and rounding gives the nearest page, e.g. 0.3 / 0.25 = 1.2
        // rounds to 1.
        OldPage = Mathf.RoundToInt(Scroll.horizontalNormalizedPosition / LengOfSroll);

    }
    public void OnDrag(PointerEventData eventData)
    {
        CurPage = Mathf.RoundToInt(Scroll.horizontalNormalizedPosition / LengOfSroll);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        IsDrawing = false;
        IsMoving = true;

        // Moving more than PercentOfMoveDistance of a page past the start page advances one page,
        // clamped to 0 and NumOfPage. With spacing 0.25 the threshold is 0.0125, so from page 1
        // (0.25) a release at 0.27 goes to page 2; otherwise the scroll snaps to the nearest page
        // from OnDrag.
        if(Scroll.horizontalNormalizedPosition > OldPage*LengOfSroll+LengOfSroll*PercentOfMoveDistance)
        {
            PageMoveTo = OldPage + 1;

            if(PageMoveTo > NumOfPage )
            {
                PageMoveTo = NumOfPage;
            }    
        }
        else if(Scroll.horizontalNormalizedPosition < OldPage * LengOfSroll - LengOfSroll * PercentOfMoveDistance)
        {
            PageMoveTo = OldPage - 1;

            if (PageMoveTo <= 0)
            {
                PageMoveTo = 0;
            }
        }
        else
        {
            PageMoveTo = CurPage;
        }
    }


    private void OnDrawGizmos()
    {
        UpdateChange();
    }
    [ContextMenu("Update change")]
    public void UpdateChange()
    {
        Scroll = GetComponent<ScrollRect>();
        // Inertia and wheel scrolling are turned off, so content moves only by a drag followed by
        // the snap.
        Scroll.inertia = false;
        Scroll.scrollSensitivity = 0;
        Scroll.vertical = false;
        Scroll.horizontal = true;

        ScrollRectTransform = GetComponent<RectTransform>();

        LayoutGroup = Scroll.content.GetComponent<GridLayoutGroup>();
        // Each grid cell is sized to the scroll view, so one child fills one page.
        LayoutGroup.cellSize = ScrollRectTransform.sizeDelta;

        NumOfPage = LayoutGroup.transform.childCount - 1; //-1 for don't count mask

        LengOfSroll = 1.0f / NumOfPage;
    }
}
