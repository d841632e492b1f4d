// Stand-in for NGUI's Localization: the languages that the scene holds and the current one.
using UnityEngine;

public class Localization : MonoBehaviour
{
    public static Localization instance;

    public TextAsset[] languages;
    public string currentLanguage;

    private void Awake()
    {
        instance = this;
    }
}
