using UnityEngine;

// The base of the level objects that the character's rays meet on layer 8.
public abstract class GameObjectBehaviour : MonoBehaviour
{
    public abstract void OnCollide(MainAxes axis);

    public virtual void ResetVariables()
    {
    }
}
