/*
 * Persisted graphics settings with their defaults; the constructor takes the resolution from the
 * display's current mode, so a new record starts at the resolution in use.
 */
using UnityEngine;

public class PerfData {
	public Resolution resolution;
    public bool vertexLit = false;
    public VolumetricMode volumetrics = VolumetricMode.DYNAMIC;
    public AntialiasingMode antialiasing = AntialiasingMode.SMAA;
    public MSAAMode guiAntialiasing = MSAAMode.X8;
    public bool fullscreen = true;
	public bool vsync = true;
	public int lights = 20;
    public LightMode lightMode = LightMode.FULL;
    public float drawDistance = 300f;
    public bool bloom = true;
    public float fov = 80f;

    public PerfData() {
        resolution = Screen.currentResolution;
    }
}
