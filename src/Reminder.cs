using UnityEngine;

public class Reminder
{
    public string textEN;
    public string textTR;

    /// <summary>
    /// Each new Reminder registers itself in Game.reminders.
    /// </summary>
    public Reminder(string EN, string TR)
    {
        textEN = EN;
        textTR = TR;
        Game.reminders.Add(this);
    }

}
