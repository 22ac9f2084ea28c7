/*
 * Each new Reminder adds itself to Game.reminders, holding EN and TR text.
 */
using UnityEngine;

public class Reminder
{
    public string textEN;
    public string textTR;

    public Reminder(string en, string tr)
    {
        textEN = en;
        textTR = tr;
        Game.reminders.Add(this);
    }

}
