/*
 * Hands its local x, truncated to int, to the parent manager's border setup.
 */
using UnityEngine;

public class VallarixParallaxBorder : MonoBehaviour {
    void Start() {
        transform.parent.GetComponent<VallarixParallaxManager>().InitializeBorders((int) transform.localPosition.x);
    }
}
