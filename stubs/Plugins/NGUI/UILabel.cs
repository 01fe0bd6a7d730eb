// Stand-in for the NGUI UI kit: a text label.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }
}
