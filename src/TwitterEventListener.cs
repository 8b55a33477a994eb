/*
 * Empty component; attaching it adds no behaviour.
 */
using UnityEngine;

public class TwitterEventListener : MonoBehaviour {
}
