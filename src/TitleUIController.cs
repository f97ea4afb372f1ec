using UnityEngine;
using TMPro;

// This is an example to change the string of the text object.

public class TitleUIController : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_TextMeshProUGUI;

    private string m_Title = "Bubble Sort";
    private int length = 1;

    void Start()
    {
        // Fires every 0.5 s, starting after 0.5 s. The method is looked up by name, so renaming
        // UpdateUI stops it.
        InvokeRepeating("UpdateUI", 0.5f, 0.5f);
    }

    void UpdateUI()
    {
        // Update the string of the text object.
        
        if(length > 10)
        {
            m_Title = "Bubble Sort";
            m_TextMeshProUGUI.text = m_Title;
            length = 1;
            return;
        }

        m_Title = "Bubble S" + new string('o', length) + "rt";
        length++;

        m_TextMeshProUGUI.text = m_Title;
        
    }
}
