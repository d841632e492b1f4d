using System;
using UnityEngine;

// A named zone of a level: tells its name once each time the character enters it.
public class TriggerBehavior : MonoBehaviour
{
    public static event Action<string> CharacterTouched;

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<CharacterBehaviour>() == null) return;

        if (CharacterTouched != null)
            CharacterTouched(name);
    }
}
