using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A day picker. Its first child is the popup with the day buttons. date is the picked day as the
/// code computes today: epoch milliseconds of its midnight taken as UTC; dateM is the same day for
/// reading. It starts on today.
/// </summary>
public class CalendarController : MonoBehaviour
{
    public Text dateTxt;
    public Action calendarClicked;

    private DateTime day = DateTime.Today;

    public string date
    {
        get { return (day - new DateTime(1970, 1, 1)).TotalMilliseconds.ToString("####"); }
    }

    public string dateM
    {
        get { return day.ToString("dd-MM-yyyy"); }
    }

    void Start()
    {
        dateTxt.text = dateM;
    }

    public void OpenPopup()
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// Picks the day that many days from the one picked now (a popup's day buttons).
    /// </summary>
    public void ChangeDay(int days)
    {
        day = day.AddDays(days);
        dateTxt.text = dateM;
        if (calendarClicked != null)
        {
            calendarClicked();
        }
    }

    public void Reset()
    {
        day = DateTime.Today;
        dateTxt.text = dateM;
        transform.GetChild(0).gameObject.SetActive(false);
    }
}
