/*
 * Declares an empty state machine behaviour that adds no logic.
 */
using UnityEngine;

public class FadeOut : StateMachineBehaviour
{
}
