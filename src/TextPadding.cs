/*
 * Pads the attached Text with spaces once at Start: left 2 and right 1 turn ab into two spaces, ab
 * and one space; later text changes get no padding.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPadding : MonoBehaviour {

    public int leftPadding;
    public int rightPadding;

    // Use this for initialization
    void Start () {
        string left = string.Empty, right = string.Empty;
        for(int i = 0; i < leftPadding; i++)
        {
            left += " ";
        }
        for (int i = 0; i < rightPadding; i++)
        {
            right += " ";
        }
        GetComponent<Text>().text = left + GetComponent<Text>().text + right;
    }
	
}
