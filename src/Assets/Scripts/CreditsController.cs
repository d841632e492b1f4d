/*
 * Animates the credits screen with coroutines. Enabling the object starts a credits label that
 * scrolls upward and then restarts itself, looping for as long as the object is active. A separate
 * intro sequence fades in a label, shrinks a sprite and a label into place, slides the first
 * message down out of view, and then reveals the first person's photo and name. Each step waits on
 * fixed-update ticks, so its speed follows the physics rate.
 */
using System.Collections;
using UnityEngine;

public class CreditsController : MonoBehaviour
{
    public UILabel PresentsLabel;
    public UILabel SyretiaLabel;
    public UISprite SportswearSprite;
    public Transform FirstMessage;
    public UILabel CreditsLabel;
    private int _currentPerson;
    public Transform[] People;
    public Transform[] Photos;
    public Transform[] Names;

    private void OnEnable()
    {
        // Each enable starts a new scroll loop; Unity stops the object's coroutines when it is
        // deactivated.
        StartCoroutine(ShowCreditsLabel());
    }

    #region Coroutines

    private IEnumerator FirstMessageCoroutine()
    {
        yield return new WaitForSeconds(1.0f);
        // Alpha runs 0, 5, ... 255 over 52 fixed ticks, and the last step gives 255/255 = 1, full
        // opacity.
        for (int i = 0; i < 260; i += 5)
        {
            PresentsLabel.color = new Color(0, 0, 0, i / 255.0f);
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(0.5f);

        SportswearSprite.gameObject.SetActive(true);
        SyretiaLabel.gameObject.SetActive(true);

        // Scale steps from 10 down to 1 over ten ticks, so both elements shrink to normal size and
        // never reach zero.
        for (int i = 10; i > 0; i--)
        {
            SportswearSprite.transform.localScale = Vector2.one * i;
            SyretiaLabel.transform.localScale = Vector2.one * i;
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(1.0f);

        // The loop runs 24 times (720 / 30), moving the message down 720 units in all.
        for (int i = 720; i > 0; i -= 30)
        {
            FirstMessage.localPosition += Vector3.down * 30f;
            yield return new WaitForFixedUpdate();
        }

        StartCoroutine(ShowPeople(0));
    }

    private IEnumerator ShowCreditsLabel()
    {
        // Starts at y -950 and climbs 120 units per second by frame time until y passes 820, about
        // 1770 units or roughly 15 seconds.
        CreditsLabel.transform.localPosition = new Vector3(0, -950, 0);
        while (CreditsLabel.transform.localPosition.y <= 820)
        {
            CreditsLabel.transform.localPosition = CreditsLabel.transform.localPosition + (Vector3.up * 120f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        // The new copy resets y to -950, so the scroll repeats.
        StartCoroutine(ShowCreditsLabel());
    }

    private IEnumerator ShowPeople(int index)
    {
        // The same index selects matching entries in People, Photos and Names, so the three arrays
        // must line up.
        yield return new WaitForSeconds(0.5f);
        People[index].gameObject.SetActive(true);

        for (int i = 10; i > 0; i--)
        {
            Photos[index].localScale = Vector2.one * i;
            yield return new WaitForFixedUpdate();
        }

        // Twenty-one steps with i/20 running from 0 to 1 slide the name from y -400 to exactly 240
        // at x 180.
        for (int i = 0; i < 21; i++)
        {
            Names[index].localPosition = new Vector3(180, Mathf.Lerp(-400, 240, i / 20.0f));
            yield return new WaitForFixedUpdate();
        }
    }

    #endregion
}
