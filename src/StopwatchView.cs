/*
 * Formats a seconds value as minutes, seconds and hundredths on a required Text, drawing the
 * hundredths at a smaller rich-text size. It can switch to a grey style and back to the colours
 * captured in Awake. An Outline on the same object is read in Awake and is also needed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Text))]
public class StopwatchView : MonoBehaviour
{
	const string defaultContent = "00:00.00";
	#region In editor properties
	const float centesimalFontScale = 0.7f;

	public StopwatchController stopwatch;
	#endregion

	public static int _count;
	#region Private properties
	private TimeSpan countdown;
	private Text label;
	private Outline outline;
	private Color defaultLabelColor;
	private Color defaultOutlineColor;
	private string formatString;
	#endregion
	
	#region MonoBehaviour lifecycle
	void Awake()
	{
		label = GetComponent<Text>();
		defaultLabelColor = label.color;
		label.text = defaultContent;

		countdown = new TimeSpan(0, 0, 23, 15);
		outline = GetComponent<Outline>();
		defaultOutlineColor = outline.effectColor;
		int smallerFontSize = Mathf.FloorToInt(label.fontSize * centesimalFontScale);
		// The smaller size is 70% of the label font, floored: a 40-point font gives 28.
		formatString = "{0:D2}:{1:D2}.<size=" + smallerFontSize + ">{2:D2}</size>";
	}
	
    public void GreyStyle()
    {
        label.color = Color.grey;
        outline.effectColor = Color.white;
    }

    public void DefaultStyle()
    {
        label.color = defaultLabelColor;
        outline.effectColor = defaultOutlineColor;
    }

    public void UpdateTimer(float timer)
    {
        // Floors to whole milliseconds and lets TimeSpan split them: 83.456 seconds becomes 83456
        // ms, shown as 01:23 with hundredths 45.
        int milliseconds = Mathf.FloorToInt(1000 * timer);        
        countdown = new TimeSpan(0,0,0,0,milliseconds);
        label.text = string.Format(formatString, countdown.Minutes, countdown.Seconds, Mathf.FloorToInt(countdown.Milliseconds / 10));
    }
	#endregion
}
