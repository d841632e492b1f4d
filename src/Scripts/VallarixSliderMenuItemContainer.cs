/*
 * Scrolls the slider's item row in response to gestures that start on a layer-30 collider under
 * the pointer. A press that hits subscribes the container to the remaining gesture events, and
 * release unsubscribes them. Drag moves shift the container within limits taken from item count
 * and size. The last few drag deltas act as momentum that can push the final choice one item
 * further. On drag end or a fast swipe, the nearest item index is computed from the container
 * position and handed to the slider's GoToItem. GoToItem calls FixScreen to set a target, and
 * FixedUpdate then moves the container toward it. When enabled, the items nearest the center are
 * scaled up according to their distance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VallarixSliderMenuItemContainer : MonoBehaviour {
    private VallarixSlider _slider;
    private bool _isActiveItemChanged;
    private bool _isFingerDown;
    private Transform _body;
    private float _imageSize;
    private float _imageMargin;
    private float _imageMarginHalf;
    /// <summary>
    /// The lowest allowed position, set by RecalculateMinPoint. Together with _maxPoint, it bounds
    /// dragging on the active axis.
    /// </summary>
    private float _minPoint;
    private float _maxPoint;

    public bool IsDragInProgress;

    private Vector3 _currentPosition;
    private Vector3 _previousPosition;
    private Queue<float> _momentumQueue;
    private float _currentMomentum;

    #region Movement

    public float Speed;
    /// <summary>
    /// The resting position that FixedUpdate approaches. Only FixScreen sets it.
    /// </summary>
    private Vector3 _targetPosition;
    private int _fixScreenCount;

    #endregion

    private void Awake() {
        _body = transform;
        _momentumQueue = new Queue<float>();
        _currentPosition = transform.localPosition;
        _slider = transform.parent.gameObject.GetComponent<VallarixSlider>();
        _imageSize = _slider.SliderMenuItemSize;
        _imageMargin = _slider.SliderMenuItemMargin;
        _imageMarginHalf = _imageMargin / 2f;
        // _maxPoint lets the row be pulled half an item past its starting position.
        if (_slider.Direction == Directions.Vertical) {
            _maxPoint = _currentPosition.y + _imageSize/2f;
        }
        else {
            _maxPoint = _currentPosition.x + _imageSize/2f;
        }
    }

    private void Update() {
        if (!_slider.ScaleCenteredItem) {
            return;
        }
        // Scales are recomputed only in frames where the position has changed.
        if (_previousPosition != _currentPosition) {
            UpdateMenuItemScales();
        }
        _previousPosition = _currentPosition;
    }

    private void OnEnable() {
        VallarixGestureManager.OnFingerDown += OnFingerDown;
    }

    private void OnDisable() {
        // A release is simulated so the per-press subscriptions are dropped before the object goes
        // away.
        if (_isFingerDown) {
            OnFingerUp(Vector2.zero);
        }
        VallarixGestureManager.OnFingerDown -= OnFingerDown;
        IsDragInProgress = false;
    }

    private void OnFingerDown(Vector2 fingerpos) {
        // The pointer point is moved back one unit along the z axis and a ray of length 2 is cast
        // forward against layer 30 only. A miss leaves this press to other listeners.
        if (!Physics.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition) - Vector3.forward, Vector3.forward, 2f, 1 << 30)) {
            return;
        }
        VallarixGestureManager.OnFingerUp += OnFingerUp;
        VallarixGestureManager.OnSwipe += OnSwipe;
        VallarixGestureManager.OnDragEnd += OnDragEnd;
        VallarixGestureManager.OnDragMove += OnDragMove;
        VallarixGestureManager.OnDragBegin += OnDragBegin;
        // Stops listening for presses until release, so only one gesture is tracked at a time.
        // Each subscription also keeps the gesture manager's listener count above zero.
        VallarixGestureManager.OnFingerDown -= OnFingerDown;
        _isFingerDown = true;
    }

    private void OnFingerUp(Vector2 fingerpos) {
        _isFingerDown = false;
        VallarixGestureManager.OnFingerUp -= OnFingerUp;
        VallarixGestureManager.OnSwipe -= OnSwipe;
        VallarixGestureManager.OnDragEnd -= OnDragEnd;
        VallarixGestureManager.OnDragMove -= OnDragMove;
        VallarixGestureManager.OnDragBegin -= OnDragBegin;
        VallarixGestureManager.OnFingerDown += OnFingerDown;
    }

    private void OnDragBegin(Vector2 fingerPos, Vector2 startPos) {
        IsDragInProgress = true;
    }

    private void OnDragMove(Vector2 fingerPos, Vector2 delta) {
        if (_slider.DisableDrag) {
            return;
        }
        switch(_slider.Direction) {
            case Directions.Vertical:
                // The drag delta is scaled by SlideFactor and clamped to the limits. The raw delta
                // is queued as momentum.
                _currentPosition.y = Mathf.Clamp(_currentPosition.y + delta.y * _slider.SlideFactor, _minPoint, _maxPoint);
                UpdateMomentums(delta.y);
                break;
            case Directions.Horizontal:
                _currentPosition.x = Mathf.Clamp(_currentPosition.x + delta.x * _slider.SlideFactor, _minPoint, _maxPoint);
                UpdateMomentums(delta.x);
                break;
        }
        _body.localPosition = _currentPosition;
    }

    private void OnDragEnd(Vector2 fingerPos) {
        IsDragInProgress = false;
        if (_slider.DisableDrag) {
            return;
        }
        _currentMomentum = 0f;
        while (_momentumQueue.Count > 0) {
            _currentMomentum += _momentumQueue.Dequeue();
        }
        // The sum is always divided by 5, even when fewer deltas were queued. Five deltas of 30
        // give 30, and with a threshold of 20 the target moves one item back.
        _currentMomentum /= 5f;
        int correction = 0;
        if (Mathf.Abs(_currentMomentum) > _slider.MomentumThreshold) {
            if (_currentMomentum > 0f) {
                correction--;
            }
            else {
                correction++;
            }
        }

        int target;
        if (_slider.Direction == Directions.Horizontal) {
            // The nearest index is the negated position divided by the pitch and rounded, and
            // positive positions count as 0. With size 100, margin 20 and x=-250, 250/120 is about
            // 2.08, which gives 2 before correction and clamping.
            target = Mathf.Clamp(
                            Mathf.RoundToInt((-(_currentPosition.x > 0 ? 0 : _currentPosition.x)) /
                            (_imageSize + _imageMargin)) + correction , 0, _slider.SliderMenuItemCount - 1);
        }
        else {
            target = Mathf.Clamp(
                            Mathf.RoundToInt((-(_currentPosition.y > 0 ? 0 : _currentPosition.y)) / (_imageSize + _imageMargin)) +
                            correction, 0, _slider.SliderMenuItemCount - 1);
        }
        // Records whether the drag end picked a new item. OnSwipe fires right after this and reads
        // it.
        _isActiveItemChanged = _slider.CenteredSliderMenuItem != _slider.SliderMenuItems[target];
        _slider.GoToItem(_slider.SliderMenuItems[target]);
    }

    private void OnSwipe(Vector2 startPos, SwipeDirection direction, float velocity) {
        if (_slider.DisableDrag) {
            return;
        }
        // A swipe only steps one item when the drag end kept the same item and the speed is at
        // least 100.
        if (_isActiveItemChanged || Mathf.Abs(velocity) < 100f) {
            return;
        }
        int target;
        if (_slider.Direction == Directions.Horizontal) {
            target = Mathf.RoundToInt((-(_currentPosition.x > 0 ? 0 : _currentPosition.x)) / (_imageSize + _imageMargin));
        }
        else {
            target = Mathf.RoundToInt((-(_currentPosition.y > 0 ? 0 : _currentPosition.y)) / (_imageSize + _imageMargin));
        }
        // Right or up moves toward lower indices, and left or down moves toward higher ones.
        if (direction == SwipeDirection.Right || direction == SwipeDirection.Up) {
            target--;
        }
        else if (direction == SwipeDirection.Left || direction == SwipeDirection.Down) {
            target++;
        }
        target = Mathf.Clamp(target, 0, _slider.SliderMenuItemCount - 1);
        _slider.GoToItem(_slider.SliderMenuItems[target], false);
    }
    /// <summary>
    /// Only the nearest item and its neighbors on each side get distance-based scales. Items two
    /// away are reset to 1, so items that leave the window do not stay enlarged.
    /// </summary>
    public void UpdateMenuItemScales() {
        int target;
        if (_slider.Direction == Directions.Horizontal) {
            target = Mathf.Clamp(
                            Mathf.RoundToInt((-(_currentPosition.x > 0 ? 0 : _currentPosition.x)) / (_imageSize + _imageMargin)),
                            0, _slider.SliderMenuItemCount - 1);
        }
        else {
            target = Mathf.Clamp(
                            Mathf.RoundToInt((-(_currentPosition.y > 0 ? 0 : _currentPosition.y)) / (_imageSize + _imageMargin)),
                            0, _slider.SliderMenuItemCount - 1);
        }
        if (_slider.SliderMenuItems.ContainsKey(target - 2)) {
            _slider.SliderMenuItems[target - 2].Scale = 1f;
        }
        if (_slider.SliderMenuItems.ContainsKey(target - 1)) {
            _slider.SliderMenuItems[target - 1].Scale = CalculateScaleWithDistance(target - 1);
        }
        if (_slider.SliderMenuItems.ContainsKey(target)) {
            _slider.SliderMenuItems[target].Scale = CalculateScaleWithDistance(target);
        }
        if (_slider.SliderMenuItems.ContainsKey(target + 1)) {
            _slider.SliderMenuItems[target + 1].Scale = CalculateScaleWithDistance(target + 1);
        }
        if (_slider.SliderMenuItems.ContainsKey(target + 2)) {
            _slider.SliderMenuItems[target + 2].Scale = 1f;
        }
    }

    private float CalculateScaleWithDistance(int target) {
        // The centered spot is the negated container position. The Vector2 distance ignores z.
        if (Vector2.Distance(-_currentPosition, _slider.SliderMenuItems[target].transform.localPosition) < _imageMarginHalf) {
            return _slider.CenteredItemScaleFactor;
        }
        // Mathf.Lerp clamps its factor to 0 to 1. With size 100, margin 20 and scale factor 1.5, a
        // distance of 60 gives 1-(60-10)/100=0.5, so the scale is 1.25.
        return Mathf.Lerp(1f, _slider.CenteredItemScaleFactor, 1f -
            ((Vector2.Distance(-_currentPosition, _slider.SliderMenuItems[target].transform.localPosition) - _imageMarginHalf) / _imageSize));
    }

    public void RecalculateMinPoint() {
        // This is the position that centers the last item, minus a further half item. With 5
        // items, size 100 and margin 20, that is -(4*120+50) = -530.
        _minPoint = -(((_slider.SliderMenuItemCount - 1) * (_imageSize + _imageMargin)) + (_imageSize / 2));
    }

    private void FixedUpdate() {
        // Animation pauses while a drag is in progress, so the finger controls the position until
        // release.
        if (IsDragInProgress || _currentPosition == _targetPosition) {
            return;
        }
        Vector2 movement = _targetPosition - _currentPosition;
        Vector2 travel = movement.normalized*Speed*Time.fixedDeltaTime;
        // On the last step the remaining gap is used instead, so the container lands exactly on
        // the target. With Speed 500 and a fixed step of 0.02 s, it moves 10 units per step.
        if (travel.sqrMagnitude > movement.sqrMagnitude) {
            travel = movement;
        }
        _currentPosition += (Vector3)travel;
        transform.localPosition = _currentPosition;
    }

    /// <summary>
    /// The coroutine never yields a value, so all of its work happens as soon as StartCoroutine
    /// begins it. Without a jump, FixedUpdate does the movement.
    /// </summary>
    public IEnumerator FixScreen(float targetPos, bool isJump = false) {
        if (_slider.Direction == Directions.Horizontal) {
            _targetPosition = Vector2.right*targetPos;
        }
        else {
            _targetPosition = Vector2.up*targetPos;
        }
        if (isJump) {
            _currentPosition = _targetPosition;
            _body.localPosition = _currentPosition;
            yield break;
        }
    }

    private void UpdateMomentums(float change) {
        _momentumQueue.Enqueue(change);
        // Keeps only the five latest deltas, so the momentum reflects only the end of the drag.
        if (_momentumQueue.Count > 5) {
            _momentumQueue.Dequeue();
        }
    }
}
