using System.Collections.Generic;
using Rewired;

/// <summary>
/// One local player's control preferences, each kept in its SInput setting (the HUD layout in the
/// player's own setting) and saved; the controller the player's menus are about, and its layouts.
/// </summary>
public interface IPlayerCtrlMgr {
    bool autolevel { get; set; }
    bool snapRoll { get; set; }
    bool mouseInverted { get; set; }
    bool ctrlInverted { get; set; }
    bool mapZoom { get; set; }
    float mouseSensitivity { get; set; }
    float mouseAccel { get; set; }
    float mouseSmoothTime { get; set; }
    float ctrlAimSensitivity { get; set; }
    float ctrlMoveSensitivity { get; set; }
    HudWeaponsLayout hudWeaponsLayout { get; set; }

    /// <summary>The applied joystick layout; applying one replaces a custom map.</summary>
    string ctrlLayoutName { get; set; }
    List<string> ctrlLayoutNames { get; }
    /// <summary>Whether the player's joystick map was rebound by hand.</summary>
    bool customCtrlMap { get; }
    Controller currentCtrl { get; }
    void SetController(Controller ctrl);
    /// <summary>The actions a layout puts on the joystick's elements, by element name.</summary>
    Dictionary<string, string> GetLayoutActions(string layoutName);
}
