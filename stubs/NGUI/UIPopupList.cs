// Stand-in for NGUI's UIPopupList: a drop-down list; choosing a value makes the list current and runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private string _value;

    public string value
    {
        get { return _value; }
        set
        {
            _value = value;
            current = this;
            EventDelegate.Execute(onChange);
        }
    }
}
