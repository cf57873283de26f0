/*
 * Keeps a MapNode reference on a Unity scene object through a public field.
 */
using UnityEngine;

public class MapNodeWrapper : MonoBehaviour {
    public MapNode theNode;
}
