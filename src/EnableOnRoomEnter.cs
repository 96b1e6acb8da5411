/*
 * View whose overridable hooks activate or deactivate its object; this version ignores the room.
 */
using strange.extensions.mediation.impl;

public class EnableOnRoomEnter : View {
    public virtual void Enable(Room room) {
        gameObject.SetActive(true);
    }

    public virtual void Disable(Room room) {
        gameObject.SetActive(false);
    }
}
