/*
 * Declares an empty component with no fields or methods, so attaching it adds no behavior.
 */
using UnityEngine;

public class GoogleAnalyticController : MonoBehaviour {
}
