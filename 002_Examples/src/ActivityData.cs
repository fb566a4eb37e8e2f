/*
 * Holds one activity's progress and pace: present is the saved progress fraction, and speed,
 * seconds, minutes and hours all describe the same 1000-unit duration, so whichever of them is
 * edited, the matching Refresh method recomputes the others from it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[CreateAssetMenu(menuName = "Activity")]
public class ActivityData : ScriptableObject {
    public ObscuredString id;
    public ActivityKinds kind;
    //---- input values -------
    public ObscuredFloat present;
    //---- per second --------

    [Space(10)]
    public ObscuredFloat speed;
    //---- processed values -------

    [Space(4)]
    public ObscuredFloat seconds;
    public ObscuredFloat minutes;
    public ObscuredFloat hours;
    public ObscuredBool done = false;

    public void Refresh()
    {
        // Example: speed 2 gives 500 seconds, about 8.33 minutes and about 0.139 hours.
        seconds = 1000 / speed;
        hours = seconds/3600;
        minutes = seconds / 60;
    }
    public void RefreshFromHours()
    {
        seconds = hours*3600;
        speed = 1000f / seconds;
        minutes = seconds / 60;
    }
    public void RefreshFromMinutes()
    {
        seconds = minutes*60;
        speed = 1000f / seconds;
        hours = seconds / 3600;
    }
    public void Save()
    {
        ObscuredPrefs.SetFloat(id, present);
    }
    public void Load()
    {
        present = ObscuredPrefs.GetFloat(id);
        // Done is true once the saved progress reaches 1.
        done = present >= 1;
    }
}
