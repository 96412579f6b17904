/*
 * Test component that, on a button click, writes the two dropdowns' selected indices to a text. It
 * writes an error instead when the placeholder dropdown has no selection.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour {

    [SerializeField] private TextMeshProUGUI text;

    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;

    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // A value of -1 is treated as nothing chosen.
        text.text = dropdownWithPlaceholder.value > -1 ?
            ("Selected values:\n"+ dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value) : 
            "Error: Please make a selection";
    }
}
