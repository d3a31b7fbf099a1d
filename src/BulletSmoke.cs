using UnityEngine;

public class BulletSmoke : MonoBehaviour
{
	public float __deleteTime = 0.5f;
	
	
	// Use this for initialization
	void Start()
	{
		// Both tweens are set to the lifetime, so the puff fades out just as it is destroyed.
		this.GetComponent<TweenScale>().duration = __deleteTime;
		this.GetComponent<TweenAlpha>().duration = __deleteTime;
	}
	
	// Update is called once per frame
	void Update()
	{
		
		__deleteTime -= Time.deltaTime;
		if (__deleteTime < 0)
		{
			Destroy(this.gameObject);
		}
	}

	
}
