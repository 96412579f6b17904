/*
 * Activates the transition panel at an index within transitionPanels.
 */
using UnityEngine;

public class TransitionManager : MonoBehaviour
{
    public GameObject[] transitionPanels;

    public void DisplayTransitionPanel(int index)
    {
        transitionPanels[index].SetActive(true);
    }

}
