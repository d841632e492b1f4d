/*
 * Resolves the character's ray contacts with solids: a vertical contact ends a fall by landing it
 * or ends a rise by zeroing the vertical movement, and a horizontal contact records the blocked
 * direction and axis on the character, then raises CharacterTouched.
 */
using System;
using UnityEngine;

// Ground, platforms and walls: the character lands on them, bumps its head and stops its walk.
public class GroundBehaviour : GameObjectBehaviour
{
    public static event Action CharacterTouched;

    public override void OnCollide(MainAxes axis)
    {
        CharacterBehaviour character = GGJ2014.Instance.CharacterBehaviour;
        if (axis == MainAxes.Vertical)
        {
            if (character.CurrentInteraction == CharacterInteractions.Falling)
            {
                character.CurrentInteraction = CharacterInteractions.OnGround;
                character.IsJumping = false;
            }
            else if (character.CurrentInteraction == CharacterInteractions.Rising)
            {
                character.VerticalMovementVector = Vector3.zero;
            }
            // Vertical contacts return here, so only sideways ones raise CharacterTouched, and a
            // vertical contact while OnGround changes nothing.
            return;
        }

        character.CollidedDirection = character.PlayerCurrentDirection;
        character.CollidedAxis = axis;
        if (CharacterTouched != null)
            CharacterTouched();
    }
}
