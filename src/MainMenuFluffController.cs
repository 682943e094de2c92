/*
 * Fires a randomly picked animator trigger every 10 to 15 seconds while the object is active.
 * OnEnable resets the picks and starts the loop. The integer Random.Range(1, 4) yields 1, 2 or 3,
 * and the trigger name is that number as text.
 */
using UnityEngine;
using System.Collections;

public class MainMenuFluffController : MonoBehaviour
{
    [Header("Cisto len pre srandu")]
    public Animator _fluffAnim;

    public int currentAnim = 0;

    public float time = 0;
    public int lastAnim = -1;

    void OnEnable ()
    {
        lastAnim = -1;
        currentAnim = 0;
        StartCoroutine(WaitAndPlayAnim());
    }

    IEnumerator WaitAndPlayAnim ()
    {
        while (gameObject.activeInHierarchy)
        {
            time = Random.Range(10f, 15f);
            lastAnim = currentAnim;
            // The loop rerolls until the pick differs from the previous one, so the same trigger
            // never fires twice in a row; the first pick after OnEnable can be any of the three.
            while (lastAnim == currentAnim)
            {
                currentAnim = Random.Range(1, 4);
            }
            _fluffAnim.SetTrigger(currentAnim.ToString("F0"));
            yield return new WaitForSeconds(time);
        }
    }
}
