// Stand-in for the Easy Touch Controls joystick (ETCJoystick): onMove fires every frame while the
// host drags it, onMoveEnd when the host releases it.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public class OnMoveHandler : UnityEvent<Vector2> { }
    public OnMoveHandler onMove = new OnMoveHandler();
    public UnityEvent onMoveEnd = new UnityEvent();
    bool dragging;
    Vector2 axis;

    internal override void OnCloned() { onMove = new OnMoveHandler(); onMoveEnd = new UnityEvent(); }

    /// <summary>Host side: holds the stick at that axis (each part -1..1).</summary>
    public void Drag(Vector2 value) { axis = value; dragging = true; }
    /// <summary>Host side: lets the stick go.</summary>
    public void Release() { if (!dragging) return; dragging = false; onMoveEnd.Invoke(); }

    void Update() { if (dragging) onMove.Invoke(axis); }
}
