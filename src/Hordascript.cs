/*
 * Holds a spider prefab reference and private spider fields, but performs no behaviour.
 */
using UnityEngine;

public class Hordascript : MonoBehaviour {

	// Use this for initialization
	public GameObject SpiderPrefab;
	GameObject Spider1;
	GameObject Spider2;
	GameObject Spider3;
	GameObject Spider4;

	GameObject SpiderRezagada;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
