/// <summary>
/// Events passed to the selected gizmos through Gizmo.RunEvent.
/// </summary>
public enum GizmoEvent
{
    NewGizmo,
    Update,
    AllColumnsClean,
    GameInit,
}
