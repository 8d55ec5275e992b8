/*
 * An empty component that holds no data and has no behaviour.
 */
using UnityEngine;

public class CommenS : MonoBehaviour {


}
