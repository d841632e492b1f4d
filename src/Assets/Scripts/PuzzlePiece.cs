/*
 * Sets this sprite's alpha when enabled: fully transparent once 12 or more pieces are collected,
 * 0.8 if this PieceNo is collected, otherwise opaque.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class PuzzlePiece : MonoBehaviour
{
    public int PieceNo;
    private UISprite _sprite;
    private void Awake()
    {
        _sprite = GetComponent<UISprite>();
    }
    private void OnEnable()
    {
        // The count check comes first, so a full set hides every piece, collected or not.
        if (GGJ2014.Instance.CollectedPuzzlesList.Count >= 12)
        {
            _sprite.color = new Color(1, 1, 1, 0);
        }
        else if (GGJ2014.Instance.CollectedPuzzlesList.Contains(PieceNo))
        {
            _sprite.color = new Color(1, 1, 1, 0.8f);
        }
        else
        {
            _sprite.color = new Color(1, 1, 1, 1);
        }
    }
}
