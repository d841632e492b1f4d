using System;

// Fire and thorns: a touch is told to whoever listens; a fatal one costs the character a life.
public class FireBehaviour : GameObjectBehaviour
{
    public bool IsFatal;

    public static event Action<FireBehaviour> CharacterTouched;

    public override void OnCollide(MainAxes axis)
    {
        if (GGJ2014.Instance.CharacterBehaviour.IsCharacterDead) return;

        if (CharacterTouched != null)
            CharacterTouched(this);
    }
}
