/// <summary>
/// Input action names, as the input players know them.
/// </summary>
public static class INAMES {
    /// <summary>
    /// Axes: movement on three axes, then pitch, yaw and roll, with separate mouse pitch and yaw.
    /// </summary>
    public const string MOVE_X = "MoveX";
    public const string MOVE_Y = "MoveY";
    public const string MOVE_Z = "MoveZ";
    public const string PITCH = "Pitch";
    public const string YAW = "Yaw";
    public const string ROLL = "Roll";
    public const string PITCH_M = "PitchMouse";
    public const string YAW_M = "YawMouse";
    /// <summary>
    /// Switches that change which input drives roll and vertical movement.
    /// </summary>
    public const string SWAP_ROLL = "SwapRoll";
    public const string SWAP_VERT = "SwapVert";

    /// <summary>
    /// Flight buttons: boost, two fire buttons, weapon switches, fire mode, item cycling, use and
    /// map.
    /// </summary>
    public const string BOOST = "Boost";
    public const string FIRE_1 = "Fire1";
    public const string FIRE_2 = "Fire2";
    public const string SWITCH_1 = "Switch1";
    public const string SWITCH_2 = "Switch2";
    public const string FIREMODE_1 = "FireMode1";
    public const string NEXTITEM = "NextItem";
    public const string PREVITEM = "PrevItem";
    public const string ITEM = "Item";
    public const string USE = "Use";
    public const string MAP = "Map";

    /// <summary>
    /// Menu, inventory and UI navigation actions, kept apart from flight actions.
    /// </summary>
    public const string DEV_MENU = "DevMenu";
    public const string MENU = "Menu";
    public const string INVENTORY = "Inventory";
    public const string INV_DROP = "InvDrop";
    public const string UI_NEXTPAGE = "UINextPage";
    public const string UI_PREVPAGE = "UIPrevPage";
    public const string UI_CONFIRM = "UIConfirm";
    public const string UI_CANCEL = "UICancel";
    /// <summary>
    /// The UI axes use the names UIHorizontal and UIVertical, not UI_X and UI_Y, so look them up by
    /// value.
    /// </summary>
    public const string UI_X = "UIHorizontal";
    public const string UI_Y = "UIVertical";
}
