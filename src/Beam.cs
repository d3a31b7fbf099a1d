using UnityEngine;

public class Beam : MonoBehaviour {


	public float beamScale;

	private Transform beam;
	// Use this for initialization
	void Start () {
		beam = transform.FindChild("beam");
	
		beamScale = 0f;
		// The beam starts collapsed along y.
		beam.localScale = new Vector3(beam.localScale.x, beamScale, 1f);;
	}
	
	// Update is called once per frame
	void Update () {
		// It grows 5 units per second until it passes 3, about 0.6 seconds.
		if(beamScale > 3){
			return;
		}
		beamScale += Time.deltaTime *5;
		beam.localScale = new Vector3(beam.localScale.x, beamScale, 1f);
	}
}
