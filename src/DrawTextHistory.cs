/*
 * Toggles a history panel. A click shows two text fields and fills them from the TextHistory
 * component, one line per entry, and the next click hides them. Awake looks the objects up by
 * name, so TextHistoryObject and TextHistoryCanvas, with its Text and Character children, must
 * exist when this component loads.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class DrawTextHistory : MonoBehaviour
{
    private GameObject _textHistoryObject;
    private TextHistory _textHistory;
    private GameObject _textHistoryCanvas;
    private GameObject _textHistoryText;
    private GameObject _characterHistoryText;
    private TextMeshProUGUI _text;
    private TextMeshProUGUI _character;

    private void Awake()
    {
        _textHistoryObject = GameObject.Find("TextHistoryObject");
        _textHistory = _textHistoryObject.GetComponent<TextHistory>();

        _textHistoryCanvas = GameObject.Find("TextHistoryCanvas");
        _textHistoryText = _textHistoryCanvas.transform.Find("Text").gameObject;
        _characterHistoryText = _textHistoryCanvas.transform.Find("Character").gameObject;
        _text = _textHistoryText.GetComponent<TextMeshProUGUI>();
        _character = _characterHistoryText.GetComponent<TextMeshProUGUI>();
    }

    public void OnClick()
    {
        // The Text child's visibility decides which way the toggle goes, and both children are
        // always shown or hidden together.
        if (!_textHistoryText.activeSelf)
        {
            int num = _textHistory.num_textHistory();

            _textHistoryText.SetActive(true);
            _characterHistoryText.SetActive(true);

            // With no entries the fields become visible but keep whatever text they last held.
            if (num >= 1)
            {
                string input_str = "";
                string input_character = "";
                
                // Entry i of both lists goes on line i of its field, so the columns line up; two
                // entries "a" and "b" give "a\nb\n".
                for(int i=0;i<num;i++)
                {
                    input_str += _textHistory.get_textHistory(i);
                    input_str += "\n";
                    input_character += _textHistory.get_characterHistory(i);
                    input_character += "\n";
                }
            

            _text.text = input_str;
            _character.text = input_character;
            }
        }
        else
        {
            _textHistoryText.SetActive(false);
            _characterHistoryText.SetActive(false);
        }
    }
}
