/*
 * Strange signals carrying input events, optionally with a float or bool value, thrust and rotate
 * input, a payload-free end signal, and input readers.
 */
using strange.extensions.signal.impl;

public class InputSignal : Signal<InputEvent> { }
public class InputSignalFloat : Signal<float, InputEvent> { }
public class InputSignalBool : Signal<bool, InputEvent> { }
public class InputSignalThrust : Signal<InputThrust> { }
public class InputSignalRotate : Signal<InputRotate> { }
public class InputSignalEnd : Signal { }


public class InputReaderSignal : Signal<IInputReader> { }
