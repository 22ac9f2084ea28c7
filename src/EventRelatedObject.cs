/// <summary>
/// Sea-event objects' kill flag; the death screen clears it once the restarted scene is running.
/// </summary>
public class EventRelatedObject {

    public static bool kill = false;
}
