/*
 * Tracks one primary pointer (first touch or left mouse button) and one alternate pointer as
 * static state that any code can read. primPress holds 0 when idle, -1 on the press frame, -2
 * while held and 1 on the release frame, and altPress uses 0, -1 and 1 the same way.
 * UpdateInputState must run once per frame to advance them, since it turns 1 back into 0 before
 * polling. While a press is active it ray casts through the menu and game cameras into hitTable,
 * records the pressed hit and any Button3D under it, and classifies the gesture as click, drag or
 * swipe. ResetState drops the current press so a consumer such as Button3D can use it up.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputState
{
    public const float TIMEOUT_CLICK = 1.0f;
    public static float SWIPE_AMOUNT = 0.5f;
    public static float CLICKED_MAG = 1.2f;
    public static float DRAGGED_MAG = 1.2f;

    /// <summary>
    /// Default hit with a null transform, used throughout to mean no hit.
    /// </summary>
    public static RaycastHit emptyHit;

    public static List<RaycastHit> hitTable = new List<RaycastHit>();

    public static int primId = -1;
    public static int primPress = 0;

    public static int altId = -1;
    public static int altPress = 0;

    public static Vector3 touchPos;
    public static Vector3 worldPos;
    public static Vector3 viewportPos;

    public static Vector3 worldPressedPos;
    public static Vector3 viewportPressedPos;

    public static bool clicked = false;
    public static bool dragged = false;
    private static float pressedDuration = 0.0f;
    private static Vector3 dragVector = Vector3.zero;
    private static bool swipedR = false;
    private static bool swipedL = false;

    public static RaycastHit pressedHit;
    public static RaycastHit pressingHit;
    public static RaycastHit releasedHit;
    public static Button3D selectedButton;

    public static bool PrimPressing { get { return primPress == -2; } }

    /// <summary>
    /// Zeroes x or y components under 0.1 in magnitude while the press has not yet counted as
    /// dragged; once dragged it returns the raw vector. Example: (0.05, 0.3, 0) before dragging
    /// gives (0, 0.3, 0).
    /// </summary>
    public static Vector3 NormDrag
    {
        get
        {
            var norm = dragVector;
            if (Mathf.Abs(norm.x) < 0.1f) norm.x = 0.0f;
            if (Mathf.Abs(norm.y) < 0.1f) norm.y = 0.0f;
            return dragged ? dragVector : norm;
        }
    }

    public static void UpdateInputState(float dt)
    {
        // A release state lasts exactly one update; clearing it here lets a new press start from
        // 0.
        if (primPress == 1) primPress = 0;
        if (altPress == 1) altPress = 0;

        // Update touch input
        UpdateTouch();
        // If no touch, update mouse input
        UpdateMouse();

        // Get world-space point from mouse/touch position
        worldPos =
            GameMaster.Instance.MenuCamera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 7.0f));
        // Get viewport position
        viewportPos = GameMaster.Instance.MenuCamera.ScreenToViewportPoint(touchPos);

        // If pressed, check what's under
        if (primPress != 0)
        {
            // Hits are recomputed every frame while a press is active, so hitTable follows the
            // current pointer position.
            hitTable.Clear();

            // 3D Objects
            Ray ray = GameMaster.Instance.MenuCamera.ScreenPointToRay(touchPos);
            // Layer mask 1 is layer 0 only, seen by the menu camera. The game layer is seen by the
            // game camera.
            hitTable.AddRange(Physics.RaycastAll(ray, 100.0f, 1));
            ray = GameMaster.Instance.GameCamera.ScreenPointToRay(touchPos);
            // Hits from both cameras share one table, and SortHitTable orders them by a combined
            // distance rather than by which camera saw them.
            hitTable.AddRange(Physics.RaycastAll(ray, 100.0f, 1 << PuzzleInlay.GAME_LAYER));

            SortHitTable();

            // If first trigger, save spots
            if (primPress == -1)
            {
                worldPressedPos = worldPos;
                viewportPressedPos = viewportPos;
                pressedHit = GetFirstHit();
                if (pressedHit.transform != null)
                {
                    // selectedButton is null when the hit object carries no Button3D.
                    selectedButton = pressedHit.transform.gameObject.GetComponent<Button3D>();
                }

                pressedDuration = 0.0f;
                clicked = false;
                dragged = false;
                swipedL = false;
                swipedR = false;
            }
            else if (primPress == -2)
            {
                pressedDuration += dt;
            }

            // Update drag
            if (primPress == -2 || primPress == 1)
            {
                dragVector = worldPos - worldPressedPos;
                // dragged stays true until the next press starts, so moving far and coming back
                // near the start still blocks a click.
                if (dragVector.magnitude > DRAGGED_MAG) dragged = true;
            }

            // If release, check types
            if (primPress == 1)
            {
                if (pressedDuration < TIMEOUT_CLICK)
                {
                    // Example: a press released after 0.4 s at (0.8, 0.5, 0) from its start has
                    // moved about 0.94, under CLICKED_MAG of 1.2, so it counts as a click if it
                    // never passed DRAGGED_MAG.
                    if ((worldPos - worldPressedPos).magnitude < CLICKED_MAG && !dragged)
                    {
                        clicked = true;
                    }
                }

                // Positive x beyond SWIPE_AMOUNT sets swipedL and negative x beyond it sets
                // swipedR; both last until the next press starts.
                if (dragVector.x > SWIPE_AMOUNT) swipedL = true;
                else if (dragVector.x < -SWIPE_AMOUNT) swipedR = true;
            }
        }
        else
        {
            // With no active primary press everything is cleared, so an altPress of 1 set by the
            // mouse this frame is also zeroed here.
            primPress = 0;
            altPress = 0;
            hitTable.Clear();
            ClearSelected();
        }

        // Get hit if press
        pressingHit = primPress != -2 ? emptyHit : GetFirstHit();
        releasedHit = primPress != 1 ? emptyHit : GetFirstHit();
    }

    private static void UpdateTouch()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                // Check for press
                if (primPress == 0 && Input.touches[i].phase == TouchPhase.Began)
                {
                    primId = Input.touches[i].fingerId;
                    primPress = -1;
                    touchPos = Input.touches[i].position;
                }
                else if (primPress < 0 && primId == Input.touches[i].fingerId)
                {
                    // Check for hold or lift
                    if (Input.touches[i].phase == TouchPhase.Moved ||
                        Input.touches[i].phase == TouchPhase.Stationary)
                    {
                        primPress = -2;
                        touchPos = Input.touches[i].position;
                    }
                    else if (Input.touches[i].phase == TouchPhase.Ended ||
                             Input.touches[i].phase == TouchPhase.Canceled)
                    {
                        // touchPos is not updated on Ended or Canceled, so the release is tested
                        // at the last moved or stationary position.
                        primPress = 1;
                        altPress = 0;
                    }
                }

                // A second finger counts only if it begins while the primary is held and no
                // alternate press is active.
                if (primPress == -2 && altPress == 0 &&
                    Input.touches[i].fingerId != primId &&
                    Input.touches[i].phase == TouchPhase.Began)
                {
                    altId = Input.touches[i].fingerId;
                    altPress = -1;
                }
                else if (altPress < 0 && altId == Input.touches[i].fingerId)
                {
                    // Check for hold or lift
                    if (Input.touches[i].phase == TouchPhase.Ended ||
                        Input.touches[i].phase == TouchPhase.Canceled)
                    {
                        altPress = 1;
                    }
                }
            }
        }
    }

    private static void UpdateMouse()
    {
        // The mouse is read only when there are no touches, so an active touch overrides it.
        if (Input.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                primPress = -1;
            }
            else if (Input.GetMouseButton(0))
            {
                primPress = -2;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                primPress = 1;
            }

            touchPos = Input.mousePosition;

            if (Input.GetMouseButtonUp(1))
            {
                altPress = 1;
            }
        }
    }

    private static void SortHitTable()
    {
        if (hitTable.Count < 2) return;

        float[] dists = new float[hitTable.Count];
        for (int i = 0; i < hitTable.Count; i++)
        {
            // The sort key is ray distance plus the distance from the hit point to its object's
            // origin. Example: hits at 5.0 and 5.2 whose points lie 1.0 and 0.1 from their origins
            // get keys 6.0 and 5.3, so the second sorts first.
            dists[i] = hitTable[i].distance +
                       (hitTable[i].point - hitTable[i].transform.position).magnitude;
        }

        // Bubble sort in ascending order, swapping keys and hits together so they stay paired.
        for (int i = hitTable.Count - 1; i > 0; i--)
        {
            for (int j = 0; j < i; j++)
            {
                if (dists[j] > dists[j + 1])
                {
                    float t = dists[j];
                    RaycastHit h = hitTable[j];
                    dists[j] = dists[j + 1];
                    hitTable[j] = hitTable[j + 1];
                    dists[j + 1] = t;
                    hitTable[j + 1] = h;
                }
            }
        }
    }

    private static RaycastHit GetFirstHit()
    {
        if (hitTable == null || hitTable.Count == 0) return emptyHit;
        return hitTable[0];
    }

    public static bool IsMouseOver(GameObject go)
    {
        // Sees only hits from frames with an active press, because hitTable is cleared otherwise.
        for (int i = 0; i < hitTable.Count; i++)
        {
            if (hitTable[i].transform.gameObject == go) return true;
        }
        return false;
    }

    public static bool IsSelected(GameObject go)
    {
        return pressedHit.transform != null && pressedHit.transform.gameObject == go;
    }

    public static GameObject GetSelected()
    {
        if (pressedHit.transform != null) return pressedHit.transform.gameObject;
        return null;
    }

    public static void ClearSelected()
    {
        pressedHit = emptyHit;
        selectedButton = null;
    }

    public static bool IsReleasedOn(GameObject go)
    {
        return releasedHit.transform != null && releasedHit.transform.gameObject == go;
    }

    /// <summary>
    /// Swipe results are visible only on the release frame.
    /// </summary>
    public static bool IsLeftSwipe()
    {
        return primPress == 1 && swipedL;
    }

    public static bool IsRightSwipe()
    {
        return primPress == 1 && swipedR;
    }

    /// <summary>
    /// Re-polls the pointer, moves the pressed positions to its current spot, then zeroes all press
    /// state. A finger still down does not register again until a new touch begins, while a held
    /// mouse button reads -2 on the next update and measures its drag from this spot.
    /// </summary>
    public static void ResetState()
    {
        UpdateTouch();
        UpdateMouse();
        // Get world-space point from mouse/touch position
        worldPressedPos =
            GameMaster.Instance.MenuCamera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 7.0f));
        // Get viewport position
        viewportPressedPos = GameMaster.Instance.MenuCamera.ScreenToViewportPoint(touchPos);

        hitTable.Clear();
        ClearSelected();

        pressingHit = emptyHit;
        releasedHit = emptyHit;

        primPress = 0;
        altPress = 0;

        clicked = false;
        dragged = false;
        swipedL = false;
        swipedR = false;
        dragVector = Vector3.zero;
    }
}
