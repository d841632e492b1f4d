/*
 * Registers with the parent parallax manager, which then places this object at x = point ×
 * ParallaxFactor (for example 100 × 0.5 = 50) while keeping its starting y.
 */
using UnityEngine;

public class VallarixParallaxLayer : MonoBehaviour {
    public float ParallaxFactor;

    private Transform _mTrans;
    private Vector2 _currentPos;
    private void Awake() {
        _mTrans = transform;
        _currentPos = _mTrans.localPosition;
        _mTrans.parent.gameObject.GetComponent<VallarixParallaxManager>().RegisterParallaxLayer(this);
    }

    public void UpdateCoordinates(float position) {
        _currentPos.x = position * ParallaxFactor;
        _mTrans.localPosition = _currentPos;
    }
}
