using System;

// The cave's darkness: it stops the walk as a wall does.
public class DarknessBehaviour : GameObjectBehaviour
{
    public static event Action CharacterTouched;

    public override void OnCollide(MainAxes axis)
    {
        CharacterBehaviour character = GGJ2014.Instance.CharacterBehaviour;
        character.CollidedDirection = character.PlayerCurrentDirection;
        character.CollidedAxis = axis;
        if (CharacterTouched != null)
            CharacterTouched();
    }
}
