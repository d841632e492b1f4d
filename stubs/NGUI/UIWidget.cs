// Stand-in for NGUI's UIWidget: the tint that labels and sprites are drawn with.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);
}
