using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnHoverPanel : MonoBehaviour
{
    List<MonoBehaviour> list = new List<MonoBehaviour>();
    public Button deleteButton;
    public Image panel;

    // Start is called before the first frame update
    void Start()
    {
        var tempColor = panel.color;
        // The alpha channel of Color runs from 0 to 1, so 38 of 255 is a faint tint.
        tempColor.a = 38 / 255f;
        panel.color = tempColor;
        deleteButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each caller adds or removes itself; the panel stays shown while any caller remains. A
    /// duplicate add needs two removes before it hides.
    /// </summary>
    public void SetVisible(MonoBehaviour monoBehaviour, bool visible)
    {
        Color tempColor;
        if (visible)
            list.Add(monoBehaviour);
        else
            list.Remove(monoBehaviour);

        if (list.Count == 0)
        {
            tempColor = panel.color;
            tempColor.a = 0;
            panel.color = tempColor;
            deleteButton.gameObject.SetActive(false);
        }
        
        else
        {
            tempColor = panel.color;
            tempColor.a = 38 / 255f;
            panel.color = tempColor;
            deleteButton.gameObject.SetActive(true);
        }
    }
}
