/*
 * Turns one touch, or a left-mouse press and release on desktop, into a swipe direction. Only
 * horizontal swipes move the content: OnSwipeDone shifts this RectTransform by whole pages of
 * ancherPosFactor units. currIndex tracks the page and stays within 0..maxIndex. Start must run
 * before the first swipe so that rectTransform is set. The skip button leaves for scene 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwipeController : MonoBehaviour
{
    public enum Swipe { None, Up, Down, Left, Right, UpRight, UpLeft, DownRight, DownLeft };
    /// <summary>
    /// Diagonal vectors are not normalized, so their dot products are not compared on the same
    /// scale as the axis ones.
    /// </summary>
    private class GetCardinalDirections
    {
        public static readonly Vector2 Up = new Vector2(0, 1);
        public static readonly Vector2 Down = new Vector2(0, -1);
        public static readonly Vector2 Right = new Vector2(1, 0);
        public static readonly Vector2 Left = new Vector2(-1, 0);
        public static readonly Vector2 UpRight = new Vector2(1, 1);
        public static readonly Vector2 UpLeft = new Vector2(-1, 1);
        public static readonly Vector2 DownRight = new Vector2(1, -1);
        public static readonly Vector2 DownLeft = new Vector2(-1, -1);
    }

    /// <summary>
    /// A unit swipe matches an axis when its component along it exceeds 0.25.
    /// </summary>
    public const float THRESOLD = .25f;
    /// <summary>
    /// Static, so every instance shares one value, and any script can read the most recent result.
    /// </summary>
    public static Swipe SwipeDirection;
    public int currIndex;
    public float MinSwipeLength = 5f;
    public int maxIndex = 3;
    /// <summary>
    /// Width of one page; page 2 sits at x = -1600.
    /// </summary>
    public int ancherPosFactor = 800;

    private Vector2 _firstPressPos;
    private Vector2 _secondPressPos;
    private Vector2 _currentSwipe;
    private RectTransform rectTransform;
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        DetectSwipe();
    }

    public void DetectSwipe()
    {
        // Mobile Swipe Detection
        if (Input.touches.Length > 0)
        {
            // Only the first touch is read; a touch that begins and ends between frames loses its
            // start.
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                _firstPressPos = new Vector2(t.position.x, t.position.y);
            }
            if (t.phase == TouchPhase.Ended)
            {
                _secondPressPos = new Vector2(t.position.x, t.position.y);
                _currentSwipe = new Vector3(_secondPressPos.x - _firstPressPos.x, _secondPressPos.y - _firstPressPos.y);
                // Releases closer than MinSwipeLength pixels to the press count as taps: None, no
                // page change.
                if (_currentSwipe.magnitude < MinSwipeLength)
                {
                    SwipeDirection = Swipe.None;
                    return;
                }
                _currentSwipe.Normalize();
                // The order matters because Up and Down are tried first. For (-100, 20),
                // normalized (-0.98, 0.196), the Up dot is 0.196, which is not above 0.25, so the
                // result is Left and the page advances. For (-100, 40), normalized (-0.93, 0.37),
                // the result is Up and nothing moves. So a swipe must stay within about 14.5
                // degrees of horizontal to page.
                if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Up) > THRESOLD) { SwipeDirection = Swipe.Up; }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Down) > THRESOLD) { SwipeDirection = Swipe.Down; }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Left) > THRESOLD)
                {
                    SwipeDirection = Swipe.Left;
                    OnSwipeDone(SwipeDirection);

                }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Right) > THRESOLD)
                {
                    SwipeDirection = Swipe.Right;
                    OnSwipeDone(SwipeDirection);

                }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.UpRight) > THRESOLD) { SwipeDirection = Swipe.UpRight; }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.UpLeft) > THRESOLD) { SwipeDirection = Swipe.UpLeft; }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.DownLeft) > THRESOLD) { SwipeDirection = Swipe.DownLeft; }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.DownRight) > THRESOLD) { SwipeDirection = Swipe.DownRight; }
            }
        }

        // PC Swipe Detection
        else
        {
            // This resets the direction on every frame without a press. In the mouse path, the
            // result therefore lasts only for the frame of release.
            if (Input.GetMouseButtonDown(0)) { _firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y); }
            else { SwipeDirection = Swipe.None; }

            if (Input.GetMouseButtonUp(0))
            {
                _secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                _currentSwipe = new Vector3(_secondPressPos.x - _firstPressPos.x, _secondPressPos.y - _firstPressPos.y);
                if (_currentSwipe.magnitude < MinSwipeLength)
                {
                    SwipeDirection = Swipe.None;
                    return;
                }
                _currentSwipe.Normalize();
                if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Up) > THRESOLD) { SwipeDirection = Swipe.Up; }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Down) > THRESOLD) { SwipeDirection = Swipe.Down; }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Left) > THRESOLD)
                {
                    SwipeDirection = Swipe.Left;
                    OnSwipeDone(SwipeDirection);

                }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Right) > THRESOLD)
                {
                    SwipeDirection = Swipe.Right;
                    OnSwipeDone(SwipeDirection);

                }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.UpRight) > THRESOLD) { SwipeDirection = Swipe.UpRight; }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.UpLeft) > THRESOLD) { SwipeDirection = Swipe.UpLeft; }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.DownLeft) > THRESOLD) { SwipeDirection = Swipe.DownLeft; }
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.DownRight) > THRESOLD) { SwipeDirection = Swipe.DownRight; }
            }
        }
    }

    private void OnSwipeDone(Swipe swipe)
    {
        // Left swipes advance (content slides left), right swipes go back; at either end the swipe
        // is ignored. With maxIndex 3, there are four pages.
        switch (swipe)
        {
            case Swipe.Right:
              
                if (currIndex > 0)
                {
                    currIndex--;
                    rectTransform.anchoredPosition = new Vector3(-currIndex * ancherPosFactor, 0, 0);

                }
                break;
            case Swipe.Left:
                if (currIndex < maxIndex)
                {
                    currIndex++;
                    rectTransform.anchoredPosition = new Vector3(-currIndex * ancherPosFactor, 0, 0);
                }
                break;

        }
    }

    public void OnSkipClicked()
    {
        // Loads by build index, so it depends on the scene order in the build settings.
        SceneManager.LoadScene(1);
    }




}
