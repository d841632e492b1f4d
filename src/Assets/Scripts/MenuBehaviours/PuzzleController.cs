/*
 * Unity component with empty Start and Update callbacks that do no work.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class PuzzleController : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
