using UnityEngine;
using Lean;

public class NativeGestureDetect : MonoBehaviour
{
    /// <summary>
    /// Seconds the first finger must stay still after touching down before a long press is
    /// reported.
    /// </summary>
    public float LongPressThresold;

    private bool doubleClicked;

    private bool longPressed;

    private float startTime;

    // Update is called once per frame
    void Update() 
    {
        CheckMultiTouchEvent();

        #region Detect Double Click
        // If not detected yet and there is at least one touch detected
        if (!doubleClicked && Input.touchCount > 0)
        {

            // If the first finger tap two times
            if (Input.GetTouch(0).tapCount == 2)
            {

                // Stays set until the first touch ends, so a tap count that remains 2 over later
                // frames reports only one double click.
                doubleClicked = true;

                // Write Into Debug Console
                Debug.Log("Detected Double Click...");

                // Call SDK if only Application Initialize
                if (SDK.canDoSDK())
                {
                    // Call SDK
                    SDK.UnityOnDoubleClick();
                }
            }
        }
        #endregion

        #region Detect Long Press
        // The long-press timer restarts each time the first finger touches down.
        if (Input.touchCount > 0)
        {
            // If the first touch began
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Assign timer
                startTime = Time.time;
            }
        }

        // If not detected yet and there is at least one touch detected
        if (!longPressed && Input.touchCount > 0)
        {
       
            // If the first finger is held still
            if (Input.GetTouch(0).phase == TouchPhase.Stationary && Time.time - startTime >= LongPressThresold)
            {

                // Stays set until release, so one hold reports one long press.
                longPressed = true;

                // Write Into Debug Console
                Debug.Log("Detected Long Press...");

                // Call SDK if only Application Initialize
                if (SDK.canDoSDK())
                {
                    // Call SDK
                    SDK.UnityOnLongPress();
                }
            }
        }
        #endregion

        #region Detect Single Click
        // A release with one finger is reported as a single click unless it ends a double click or
        // long press.
        if (Input.touchCount > 0)
        {
            // If the first touch ended
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                bool endsGesture = doubleClicked || longPressed;

                // Reset Value
                doubleClicked = false;
                longPressed = false;

                // Check it is click
                if (Input.touchCount == 1 && !endsGesture)
                {
                    // Write Into Debug Console
                    Debug.Log("Detected Single Click...");

                    // Call SDK 
                    if (SDK.canDoSDK())
                    {
                        SDK.UnityOnSingleClick();
                    }
                }
            }
        }
        #endregion

    }

    // 偵測手指點擊
    private void CheckMultiTouchEvent ()
    {
        RaycastHit hit = new RaycastHit();

        // Every new touch is raycast, not only the first, and the hit object receives
        // OnMouseTouch.
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
            {
                // Construct a ray from the current touch coordinates      
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);

                if (Physics.Raycast(ray, out hit))
                    hit.transform.gameObject.SendMessage("OnMouseTouch");
            }
        }
    }
}
