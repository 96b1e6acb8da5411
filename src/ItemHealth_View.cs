/*
 * A strange View subclass that has no members of its own.
 */
using strange.extensions.mediation.impl;

public class ItemHealth_View : View {
}
