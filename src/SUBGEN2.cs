using UnityEngine;

/// <summary>
/// The level generator, held by the level scene (menus have none, so GET is null there). rooms
/// lists every room of the generated level.
/// </summary>
public class SUBGEN2 : MonoBehaviour {
    public static SUBGEN2 GET { get; private set; }

    public Room[] rooms;

    private void Awake() {
        GET = this;
    }
}
