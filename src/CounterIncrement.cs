using UnityEngine;

public class CounterIncrement : MonoBehaviour {

    public static CounterIncrement instance = null;
    public static int i;
	// Use this for initialization
	void Awake () {

        instance = this;
        i = 0;
	}

    // Update is called once per frame
    void Update()
    {
    }
 }
