/*
 * Disable deactivates the GameObject carrying this component.
 */
using UnityEngine;

public class OnClickDisableParent : MonoBehaviour
{
    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
