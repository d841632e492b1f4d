/*
 * Registers with the VallarixSlider two levels up and handles taps on this item, either scrolling
 * the slider to it or selecting its Index.
 */
using UnityEngine;

public class VallarixSliderMenuItem : MonoBehaviour {
    private VallarixSlider _slider;
    private float _initialOpacity;
    private float _opacity;

    private Vector3 _initialScale;
    private float _scale;

    public int Index;

    public float Opacity {
        get { return _opacity; }
        set { _opacity = value; }
    }

    public float Scale {
        get { return _scale; }
        set {
            _scale = value;
            // The value multiplies the scale captured in Start, so 1 restores the original size.
            transform.localScale = _scale*_initialScale;
        }
    }

    void Start() {
        _initialScale = transform.localScale;
        _slider = transform.parent.parent.gameObject.GetComponent<VallarixSlider>();
        _slider.RegisterSliderMenuItem(this);
        _opacity = 1f;
    }

    private void OnClick() {
        if (_slider.DisableTap) {
            return;
        }
        // When centering comes first, a tap on an uncentered item only centers it, and a second
        // tap selects it.
        if (_slider.CenterSelectedItemFirst && this != _slider.CenteredSliderMenuItem) {
            _slider.GoToItem(this);
        }
        else {
            _slider.SelectedSliderMenuItem = Index;
        }
    }
}
