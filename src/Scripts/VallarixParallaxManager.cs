/*
 * Keeps one scroll point clamped between -RightBorderDistance and LeftBorderDistance and pushes it
 * to every registered layer on each change. Drag moves from the gesture manager shift the point
 * directly and record recent deltas. On release, those deltas start a coroutine that keeps moving
 * the point while the momentum decays. Border objects can widen both limits through
 * InitializeBorders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VallarixParallaxManager : MonoBehaviour {
    public bool DisableDrag = false;
    public float DragFactor;
    public int LeftBorderDistance;
    public int RightBorderDistance;
    public int MomentumMax;
    public int MomentumDecrease;

    private float _currentPoint;

    /// <summary>
    /// Every move goes through this setter, so each change refreshes all layers.
    /// </summary>
    private float CurrentPoint {
        get { return _currentPoint; }
        set {
            _currentPoint = value;
            UpdateLayers();
        }
    }

    private readonly List<VallarixParallaxLayer> _layerList = new List<VallarixParallaxLayer>();

    /// <summary>
    /// Holds at most the last five horizontal drag deltas.
    /// </summary>
    private Queue<float> _momentumQueue;
    private float _currentMomentum;
    private void Awake() {
        CurrentPoint = 0;
        _momentumQueue = new Queue<float>();
    }
    private void OnEnable() {
        VallarixGestureManager.OnDragBegin += OnDragBeginHandler;
        VallarixGestureManager.OnDragMove += OnDragMoveHandler;
        VallarixGestureManager.OnDragEnd += OnDragEndHandler;
    }

    private void OnDisable() {
        VallarixGestureManager.OnDragBegin -= OnDragBeginHandler;
        VallarixGestureManager.OnDragMove -= OnDragMoveHandler;
        VallarixGestureManager.OnDragEnd -= OnDragEndHandler;
    }
    private void OnDragBeginHandler(Vector2 fingerPos, Vector2 startPos) {
        _currentMomentum = 0f;
    }

    private void OnDragMoveHandler(Vector2 fingerPos, Vector2 delta) {
        if (DisableDrag) {
            return;
        }
        UpdateMomentums(delta.x);
        Move(delta.x*DragFactor);
    }

    private void OnDragEndHandler(Vector2 fingerPos) {
        if (DisableDrag) {
            return;
        }
        // Averages the queued deltas: 10, 12, 8, 6 and 4 give 8. Fewer than five entries are still
        // divided by five.
        _currentMomentum = 0f;
        while (_momentumQueue.Count > 0) {
            _currentMomentum += _momentumQueue.Dequeue();
        }
        _currentMomentum /= 5f;
        StartCoroutine(ApplyMomentum());
    }

    public void MoveToPoint(int target) {
        CurrentPoint = Mathf.Clamp(target, -RightBorderDistance, LeftBorderDistance);
    }

    public void Move(float amount) {
        CurrentPoint = Mathf.Clamp(CurrentPoint + amount, -RightBorderDistance, LeftBorderDistance);
    }

    public void RegisterParallaxLayer(VallarixParallaxLayer layer) {
        _layerList.Add(layer);
    }

    private void UpdateLayers() {
        foreach (VallarixParallaxLayer layer in _layerList) {
            layer.UpdateCoordinates(CurrentPoint);
        }
    }

    private void UpdateMomentums(float change) {
        _momentumQueue.Enqueue(change);
        if (_momentumQueue.Count > 5) {
            _momentumQueue.Dequeue();
        }
    }

    private IEnumerator ApplyMomentum() {
        bool isNegative = _currentMomentum < 0;
        // Works on the magnitude capped at MomentumMax and reapplies the sign on each step.
        // Momentum falls by MomentumDecrease per second, so 20 with a decrease of 40 lasts about
        // half a second.
        _currentMomentum = Mathf.Min(Mathf.Abs(_currentMomentum), MomentumMax);
        while (_currentMomentum > 0f) {
            if (isNegative) {
                Move(-_currentMomentum * DragFactor);
            }
            else {
                Move(_currentMomentum * DragFactor);
            }
            _currentMomentum -= MomentumDecrease * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    public void InitializeBorders(int distance) {
        // Shifts both limits by 640 minus the border's x; a border at 600 adds 40 to each.
        LeftBorderDistance += 640 - distance;
        RightBorderDistance += 640 - distance;
    }
}
