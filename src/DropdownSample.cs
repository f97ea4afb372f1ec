/*
 * Shows the two dropdowns' selected indices in a text label when the button handler runs.
 */
using UnityEngine;
using TMPro;


public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;
    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked; a value of -1 there gives the error message
        // instead.
        text.text = dropdownWithPlaceholder.value > -1 ? 
            "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value : // There is a value selected in the dropdown.
            "Error: Please make a selection";
    }
}
