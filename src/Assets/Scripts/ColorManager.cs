// Tints the selected level's background by the character's mood.
public static class ColorManager
{
    public static void ChangeColor(CharacterMoods mood)
    {
        GGJ2014.Instance.SelectedLevel.ChangeBackgroundObjectsColor(mood);
    }
}
