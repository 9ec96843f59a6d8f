/*
 * A View that adds no behavior of its own to the base class.
 */
using UnityEngine;

public class PauseView : View {
}
