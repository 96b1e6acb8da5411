/*
 * Holds one value of type T for listeners: every assignment to val stores it and dispatches
 * onChange, and Update re-dispatches the current value.
 */
using strange.extensions.signal.impl;

public class Setting<T> : ISetting<T>, ISettingWriter<T> {
    private T _val;

    public T val { 
        get { return _val; }
        set {
            // Dispatches even when the new value equals the old one.
            _val = value;
            _onChange.Dispatch(_val);
        }
    }

    private Signal<T> _onChange = new Signal<T>();
    public Signal<T> onChange {
        get { return _onChange; }
    }

    public void Update() {
        onChange.Dispatch(val);
    }
}
