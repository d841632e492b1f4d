/*
 * Turns left-mouse-button input into tap, finger down/up, drag begin/move/end and swipe events,
 * and keeps a single hidden GameObject running only while any listener is subscribed. Subscribing
 * through a public event adds the handler to a private static event and counts it. The first
 * subscription creates the manager object and later ones wake it up again. When the count falls to
 * zero the object is deactivated, which stops Update. Each frame, Update moves a small state
 * machine from press to drag or tap to release. On release it fires drag end, then swipe, then
 * finger up, in that order.
 */
using UnityEngine;

/// <summary>
/// Every event is static, but only the component on the object built by AdditionControl fires them.
/// That object is made with AddComponent, so its Direction keeps the enum's default value.
/// </summary>
public class VallarixGestureManager : MonoBehaviour {
    /// <summary>
    /// The one manager object shared by all listeners. It is created lazily and reused across
    /// activations.
    /// </summary>
    private static GameObject _instance;
    /// <summary>
    /// Counts add and remove calls, not distinct handlers. It is floored at zero, so extra removals
    /// cannot push it negative.
    /// </summary>
    private static int _listenerCount = 0;
    private Touch _selectedTouch;
    private Vector2 _startPoint;
    private Vector2 _prevPoint;
    private Vector2 _touchPoint;
    /// <summary>
    /// The movement since _prevPoint. _prevPoint stays at the press point until a drag begins, so
    /// before that this is the total offset from the press point.
    /// </summary>
    private Vector2 _deltaMove;
    private bool _isTouchDown;
    private bool _isMoved;
    private SwipeDirection _swipeDirection;
    /// <summary>
    /// Set once a drag reverses along the configured axis or pauses for more than one second
    /// between moves. After that it blocks the swipe event until the next press.
    /// </summary>
    private bool _isSwipeFailed;
    private float _startTime;
    private float _lastMoveTime;

    public Directions Direction;

    #region External Events

    private static event TapEventHandler OnTapEvent;
    private static event TapEventHandler OnFingerDownEvent;
    private static event TapEventHandler OnFingerUpEvent;
    private static event DragBeginEventHandler OnDragBeginEvent;
    private static event DragMoveEventHandler OnDragMoveEvent;
    private static event DragEndEventHandler OnDragEndEvent;
    private static event SwipeEventHandler OnSwipeEvent;

    #region External Event Handlers

    public static event TapEventHandler OnTap {
        add {
            OnTapEvent += value;
            AdditionControl();
        }
        remove {
            OnTapEvent -= value;
            RemovalControl();
        }
    }

    public static event TapEventHandler OnFingerDown {
        add {
            OnFingerDownEvent += value;
            AdditionControl();
        }
        remove {
            OnFingerDownEvent -= value;
            RemovalControl();
        }
    }

    public static event TapEventHandler OnFingerUp {
        add {
            OnFingerUpEvent += value;
            AdditionControl();
        }
        remove {
            OnFingerUpEvent -= value;
            RemovalControl();
        }
    }

    public static event DragBeginEventHandler OnDragBegin {
        add {
            OnDragBeginEvent += value;
            AdditionControl();
        }
        remove {
            OnDragBeginEvent -= value;
            RemovalControl();
        }
    }

    public static event DragMoveEventHandler OnDragMove {
        add {
            OnDragMoveEvent += value;
            AdditionControl();
        }
        remove {
            OnDragMoveEvent -= value;
            RemovalControl();
        }
    }

    public static event DragEndEventHandler OnDragEnd {
        add {
            OnDragEndEvent += value;
            AdditionControl();
        }
        remove {
            OnDragEndEvent -= value;
            RemovalControl();
        }
    }

    public static event SwipeEventHandler OnSwipe {
        add {
            OnSwipeEvent += value;
            AdditionControl();
        }
        remove {
            OnSwipeEvent -= value;
            RemovalControl();
        }
    }

    #endregion

    #region Fire methods

    private void FireOnTapEvent(Vector2 fingerPos) {
        if (OnTapEvent != null) {
            OnTapEvent(fingerPos);
        }
    }

    private void FireOnFingerDownEvent(Vector2 fingerPos) {
        if (OnFingerDownEvent != null) {
            OnFingerDownEvent(fingerPos);
        }
    }

    private void FireOnFingerUpEvent(Vector2 fingerPos) {
        if (OnFingerUpEvent != null) {
            OnFingerUpEvent(fingerPos);
        }
    }

    private void FireOnDragBeginEvent(Vector2 fingerPos, Vector2 startPos) {
        if (OnDragBeginEvent != null) {
            OnDragBeginEvent(fingerPos, startPos);
        }
    }

    private void FireOnDragMoveEvent(Vector2 fingerPos, Vector2 delta) {
        if (OnDragMoveEvent != null) {
            OnDragMoveEvent(fingerPos, delta);
        }
    }

    private void FireOnDragEndEvent(Vector2 fingerPos) {
        if (OnDragEndEvent != null) {
            OnDragEndEvent(fingerPos);
        }
    }

    private void FireOnSwipeEvent(Vector2 startPos, SwipeDirection direction, float velocity) {
        if (OnSwipeEvent != null) {
            OnSwipeEvent(startPos, direction, velocity);
        }
    }

    #endregion

    #region Fire event depending methods

    /// <summary>
    /// Runs after every subscription. On the first ever call it builds the object, and its new
    /// component's OnEnable resets the touch state. On a later call that brings the count back to
    /// 1, it reactivates the object that RemovalControl deactivated.
    /// </summary>
    private static void AdditionControl() {
        _listenerCount++;
        if (_instance == null) {
            _instance = new GameObject("_VallarixGestureManager");
            _instance.AddComponent<VallarixGestureManager>();
        }
        else if (_listenerCount == 1) {
            _instance.SetActive(true);
        }
    }

    private static void RemovalControl() {
        if (_listenerCount > 0) {
            _listenerCount--;
        }
        if (_listenerCount == 0 && _instance != null) {
            _instance.SetActive(false);
        }
    }

    #endregion
    #endregion

    #region Unity methods
    /// <summary>
    /// Clears any press left over from before deactivation, so a stale drag cannot continue after
    /// the object is woken up again.
    /// </summary>
    void OnEnable() {
        _isTouchDown = false;
    }

    void Update() {
        if (_isTouchDown) {
            _touchPoint = Input.mousePosition;
            _deltaMove = _touchPoint - _prevPoint;
            if (!_isMoved) {
                // A drag starts once the squared distance from the press point reaches 40. For
                // example, a delta of (4,5) gives 16+25=41 and starts a drag, while (4,4) gives 32
                // and does not.
                if (_deltaMove.sqrMagnitude >= 40f) {
                    // The swipe direction is fixed from the sign of the first drag delta on the
                    // configured axis. Any non-horizontal setting is treated here as vertical.
                    if (Direction == Directions.Horizontal) {
                        _swipeDirection = _deltaMove.x > 0f ? SwipeDirection.Right : SwipeDirection.Left;
                    }
                    else {
                        _swipeDirection = _deltaMove.y > 0f ? SwipeDirection.Up : SwipeDirection.Down;
                    }
                    _lastMoveTime = Time.time;
                    FireOnDragBeginEvent(_touchPoint, _startPoint);
                    _prevPoint = _touchPoint;
                    _isMoved = true;
                }
            }
            else {
                // _prevPoint advances only on real movement, so a motionless frame still fires
                // DragMove but with a zero delta.
                if (_deltaMove.sqrMagnitude > 0f) {
                    if (!_isSwipeFailed) {
                        if (Direction == Directions.Horizontal) {
                            if ((_swipeDirection == SwipeDirection.Right && _deltaMove.x < 0f) ||
                               (_swipeDirection == SwipeDirection.Left && _deltaMove.x > 0f) ||
                               Time.time - _lastMoveTime > 1.0f) {
                                _isSwipeFailed = true;
                            }
                        }
                        else if (Direction == Directions.Vertical) {
                            if ((_swipeDirection == SwipeDirection.Up && _deltaMove.y < 0f) ||
                               (_swipeDirection == SwipeDirection.Down && _deltaMove.y > 0f) ||
                               Time.time - _lastMoveTime > 1.0f) {
                                _isSwipeFailed = true;
                            }
                        }
                        // Records the time of the latest move. The next move, or the release, must
                        // come within one second of it for the swipe to stay valid.
                        _lastMoveTime = Time.time;
                    }
                    _prevPoint = _touchPoint;
                }
                FireOnDragMoveEvent(_touchPoint, _deltaMove);
            }
            if (Input.GetMouseButtonUp(0)) {
                _isTouchDown = false;
                if (_isMoved) {
                    FireOnDragEndEvent(_touchPoint);
                    // The swipe velocity is the displacement along the axis divided by the whole
                    // press duration. For example, going from x=100 to x=400 in 0.5 s gives 600.
                    // Its sign follows the direction of travel.
                    if (!_isSwipeFailed && !(Time.time - _lastMoveTime > 1.0f)) {
                        FireOnSwipeEvent(_startPoint, _swipeDirection, (Direction == Directions.Horizontal ? _touchPoint.x - _startPoint.x : _touchPoint.y - _startPoint.y) / (Time.time - _startTime));
                    }
                } else {
                    // A release that never crossed the drag threshold counts as a tap at the press
                    // point, not the release point.
                    FireOnTapEvent(_startPoint);
                }
                // Finger up fires last, so listeners that unsubscribe on finger up still receive
                // the drag end and swipe for this gesture first.
                FireOnFingerUpEvent(_touchPoint);
            }
        } else {
            // A new press resets every per-gesture flag and the start time before any event for it
            // fires.
            if (Input.GetMouseButtonDown(0)) {
                _startTime = Time.time;
                _startPoint = Input.mousePosition;
                _prevPoint = _startPoint;
                _isSwipeFailed = false;
                _isTouchDown = true;
                _isMoved = false;
                FireOnFingerDownEvent(_startPoint);
            }
        }
    }
    #endregion
    public delegate void TapEventHandler(Vector2 fingerPos);
    public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
    public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
    public delegate void DragEndEventHandler(Vector2 fingerPos);
    public delegate void SwipeEventHandler(Vector2 startPos, SwipeDirection direction, float velocity);
}
