/*
 * Scene component that plays the FMOD event path set in the inspector on the injected music
 * manager when the view starts.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class LevelMeta : View {
    [SerializeField]
    [FMODUnity.EventRef]
    private string _music;

    [Inject]
    public IMusicMgr _audio { get; set; }


    protected override void Start() {
        base.Start();
        // _audio is used only after base.Start, which registers the view with its StrangeIoC
        // context.
        _audio.Play(_music);
    }

}
